/*
 * Deals skill damage to every selected target at a reduced rate. The attacker's damageRateBuff is
 * lowered for the loop and raised back afterwards.
 */
using System.Collections.Generic;
using System.Globalization;

public class LunZhan : ActionSkill
{
	public override void DoSkillFrame ()
	{
		List<FightUnit> fightUnits = TargetsSelectorUtil.GetTargets (attackActionData.targetSelectType, attacker, attackActionData.range, attackActionData.targetCount);
		// This lowers the buff by 1 minus the first effect value. For example, "0.6" takes 0.4 off
		// before the hits, and the same 0.4 is added back after them.
		attacker.damageRateBuff -= 1 - float.Parse (attackActionData.effectValues [0], CultureInfo.InvariantCulture);
		foreach (var fightUnit in fightUnits) {
			FightRuleUtil.SkillAttackDamage (attacker, fightUnit);
		}
		attacker.damageRateBuff += 1 - float.Parse (attackActionData.effectValues [0], CultureInfo.InvariantCulture);
	}
}
