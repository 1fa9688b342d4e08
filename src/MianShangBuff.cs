/// <summary>
/// Holds the target's InvincibleStateCount one higher for the buff's lifetime.
/// </summary>
public class MianShangBuff : Buff
{
	protected override void BuffStart()
	{
		targetUnit.InvincibleStateCount++;
	}

	protected override void BuffEnd()
	{
		targetUnit.InvincibleStateCount--;
	}
}
