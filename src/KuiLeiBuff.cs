/// <summary>
/// Marks the target as controlled, clears its current target, blocks its skills by one count and
/// forces a new target search; the end undoes each step and searches again.
/// </summary>
public class KuiLeiBuff : Buff
{
	protected override void BuffStart()
	{
		targetUnit.isBeControled = true;
		targetUnit.targetUnit = null;
        targetUnit.UnAbleUseSkillCount++;
		targetUnit.changeMachineState(StateType.SearchTargetState);
	}

	protected override void BuffEnd()
	{
		targetUnit.isBeControled = false;
		targetUnit.targetUnit = null;
        targetUnit.UnAbleUseSkillCount--;
		targetUnit.changeMachineState(StateType.SearchTargetState);
	}
}
