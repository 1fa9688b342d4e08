/*
 * Curse buff. It adds effectValues[0] to the target's attack and move speed rates for its duration
 * and deals hurt at the start and on every tick. AnYinJian also fires extra missiles at units
 * holding it.
 */
using UnityEngine;

/// <summary>
/// 降低所有敌方移速、攻速，且按照术师法强比例对所有英雄造成伤害
/// </summary>
public class ZuZhouBuff : Buff {
    public int hurt;

    protected override void BuffStart()
    {
        targetUnit.attackSpeedRateBuff += effectValues[0];
        targetUnit.moveSpeedRateBuff += effectValues[0];
        // Computed once at the start, so later stat changes do not alter tick damage. Example:
        // effectValues[1] = 0.5, power 200, defence 50 and rate 1 give -75.
        hurt = Mathf.RoundToInt(-effectValues[1] * (sourceUnit.MagicAttackPower - targetUnit.MagicDefence)* sourceUnit.MagicDamageRate);
        FightRuleUtil.BuffAttackDamage(this, hurt);
    }

    protected override void BuffEnd()
    {
        targetUnit.attackSpeedRateBuff -= effectValues[0];
        targetUnit.moveSpeedRateBuff -= effectValues[0];
    }

    protected override void BuffProcess()
    {
        ShowEffect(processEffect);
        FightRuleUtil.BuffAttackDamage(this, hurt);
    }
}
