/// <summary>
/// Holds the target's CannotBeAttackedStateCount one higher for the buff's lifetime.
/// </summary>
public class NotBeAttackedBuff : Buff
{
	protected override void BuffStart()
	{
		targetUnit.CannotBeAttackedStateCount++;
	}

	protected override void BuffEnd()
	{
		targetUnit.CannotBeAttackedStateCount--;
	}
}
