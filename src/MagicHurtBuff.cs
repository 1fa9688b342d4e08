/*
 * Deals magic damage at start and on each tick, fixed at start as effectValues[0] × (source magic
 * attack − target magic defence) × source magic damage rate, rounded.
 */
using UnityEngine;

public class MagicHurtBuff : Buff
{
	public int hurt;

	protected override void BuffProcess()
	{
		ShowEffect(processEffect);
		FightRuleUtil.BuffAttackDamage(this, hurt);
	}

	protected override void BuffStart()
	{
		hurt = Mathf.RoundToInt(effectValues[0] * (sourceUnit.MagicAttackPower - targetUnit.MagicDefence) * sourceUnit.MagicDamageRate);
		FightRuleUtil.BuffAttackDamage(this, hurt);
	}
}
