/*
 * Bleeds the target at start and on each tick by a fixed hurt value, computed once at start from
 * the source's physical or magic attack power.
 */
using UnityEngine;

public class LiuxueBuff : Buff
{
	public int hurt;

    protected override void BuffProcess()
    {
        ShowEffect(processEffect);
        FightRuleUtil.BuffAttackDamage(this, hurt);
    }

	protected override void BuffStart()
	{
        if (sourceUnit.FightUnitAttackType == FightUnit.AttackType.Physical)
        {
            // hurt is never above -1: a product that rounds to -30 stays -30, and any rounded
            // product of -1 or more becomes -1.
            hurt = Mathf.Min(-1, Mathf.RoundToInt(effectValues[0] * sourceUnit.PhysicalAttackPower));
        }
        else
        {
            hurt = Mathf.Min(-1, Mathf.RoundToInt(effectValues[0] * sourceUnit.MagicAttackPower));
        }
		FightRuleUtil.BuffAttackDamage(this, hurt);
    }
}
