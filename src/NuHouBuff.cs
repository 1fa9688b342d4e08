/// <summary>
/// Raises the target's max HP rate and defence rate by the same effectValues[0] while active and
/// subtracts both at end.
/// </summary>
public class NuHouBuff : Buff
{
    protected override void BuffStart()
    {
        targetUnit.maxHpRateBuff += effectValues[0];
        targetUnit.defenceRateBuff += effectValues[0];
    }

    protected override void BuffEnd()
    {
        targetUnit.maxHpRateBuff -= effectValues[0];
        targetUnit.defenceRateBuff -= effectValues[0];
    }
}
