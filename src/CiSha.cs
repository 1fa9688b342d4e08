/*
 * Picks targets on the effect frame and caches them, so the skill frame hurts exactly the units
 * that showed the hit effect. The skill frame clears the cache even when the attacker's target is
 * dead, so the next effect frame selects afresh.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

public class CiSha : ActionSkill {
	List<FightUnit> fightUnits;

	public override void DoSkillFrame () {
		if (attacker.CheckTargetAlive ()) {
			foreach (FightUnit target in fightUnits) {
				int hurtValue;
				// Bosses take effectValues[1] times the attacker's physical attack. Other units
				// lose effectValues[0] of their own max HP; for example, 0.2 on a 1000-HP unit
				// gives 200.
				if (target.fightUnitAttribute.armyType == ArmyType.Boss) {
					var bloodPercent = float.Parse (attackActionData.effectValues [1], CultureInfo.InvariantCulture);
					hurtValue = Mathf.RoundToInt (bloodPercent * attacker.PhysicalAttackPower);
				} else {
					var bloodPercent = float.Parse (attackActionData.effectValues [0], CultureInfo.InvariantCulture); // 伤血百分比
					hurtValue = Mathf.RoundToInt (target.MaxHP * bloodPercent);
				}
				FightRuleUtil.CheckHurtHudun (hurtValue, attacker, target, false, true, false);
			}
		}
		fightUnits = null;
		base.DoSkillFrame ();
	}

	public override void DoEffectFrame () {
		// Selection happens only when the cache is empty, so repeated effect frames before a skill
		// frame reuse the same units.
		if (fightUnits == null) {
			fightUnits = TargetsSelectorUtil.GetTargets (
				attackActionData.targetSelectType,
				attacker,
				attackActionData.range,
				attackActionData.targetCount);
		}
		foreach (FightUnit unit in fightUnits) {
			ShowTargetSkillTargetEffect (unit, unit.hurtEffectGameObject.transform);
		}
		base.DoEffectFrame ();
	}

}
