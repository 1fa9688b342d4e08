/// <summary>
/// Raises the target's fight, move and skill lock counts by one at start and lowers each by one at
/// end.
/// </summary>
public class NoActionBuff : Buff
{
	protected override void BuffStart()
	{
		targetUnit.UnAbleFightCount++;
		targetUnit.UnAbleMoveCount++;
        targetUnit.UnAbleUseSkillCount++;
	}

	protected override void BuffEnd()
	{
		targetUnit.UnAbleFightCount--;
		targetUnit.UnAbleMoveCount--;
        targetUnit.UnAbleUseSkillCount--;
	}
}
