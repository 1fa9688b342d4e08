/// <summary>
/// Strips the target's current debuffs, then holds NoDebuffStateCount one higher for the buff's
/// lifetime.
/// </summary>
public class NoDebuffBuff : Buff
{
    protected override void BuffStart()
    {
        targetUnit.ClearDebuffs();
        targetUnit.NoDebuffStateCount++;
    }

    protected override void BuffEnd()
    {
        targetUnit.NoDebuffStateCount--;
    }
}
