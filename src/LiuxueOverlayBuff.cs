/*
 * Stacking bleed. Each run of BuffStart, up to effectValues[1] runs, adds at least 1 to hurt from
 * the source's attack power and hits at once; each tick repeats the current total.
 */
using UnityEngine;

public class LiuxueOverlayBuff : Buff
{
	private int count;
    public int hurt;

	protected override void BuffProcess()
	{
        ShowEffect(processEffect);
        FightRuleUtil.BuffAttackDamage(this, hurt);
	}

	protected override void BuffStart()
	{
        // For example, effectValues of 0.1 and 3 with power 200 add 20 per run, so hurt stops at
        // 60 after the third run.
        if (count < effectValues[1])
        {
            ++count;
            if (sourceUnit.FightUnitAttackType == FightUnit.AttackType.Physical)
            {
                hurt += Mathf.Max(1, Mathf.RoundToInt(effectValues[0] * sourceUnit.PhysicalAttackPower));
            }
            else
            {
                hurt += Mathf.Max(1, Mathf.RoundToInt(effectValues[0] * sourceUnit.MagicAttackPower));
            }
        }
		FightRuleUtil.BuffAttackDamage(this, hurt);
	}
}
