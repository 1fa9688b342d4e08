/// <summary>
/// 无视防御
/// </summary>
public class IgnoreDefenceBuff : Buff
{
    public IgnoreDefenceBuff()
    {

    }

    protected override void BuffStart()
    {
        // The two handlers bracket each normal attack: the attacked unit's defence rate drops by
        // effectValues[0] before the calculation and comes back on hit.
        targetUnit.OnBeforeNoramlAttackCaculate += OnBeforeNoramlAttackCaculate;
        targetUnit.OnNoramlAttackHit += OnNoramlAttackHit; 
    }

    protected override void BuffEnd()
    {
        targetUnit.OnBeforeNoramlAttackCaculate -= OnBeforeNoramlAttackCaculate;
        targetUnit.OnNoramlAttackHit -= OnNoramlAttackHit; 
    }

    void OnBeforeNoramlAttackCaculate(params object[] objs)
    {
		// With effectValues[0]=0.3, a defenceRateBuff of 1 becomes 0.7 for the calculation.
		targetUnit.targetUnit.defenceRateBuff -= effectValues[0];
    }
		
    void OnNoramlAttackHit(params object[] objs)
    {
		targetUnit.targetUnit.defenceRateBuff += effectValues[0];
    }
}
