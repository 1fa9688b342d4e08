/*
 * A healing normal attack. On the attack frame it heals the selected units that have HP and can be
 * cured, then unhooks itself from AttackFrameHandler, so it runs once per registration.
 */
using System.Collections.Generic;
using UnityEngine;

public class CureAttack : NormalAttack {
	public override void DoAttackFrame ()
	{
		List<FightUnit> targets =TargetsSelectorUtil.GetTargets (
			                                 attackActionData.targetSelectType,
			                                 attacker,
			                                 attackActionData.range,
			                                 attackActionData.targetCount);
		// While the attacker is controlled, the configured selection is replaced by the
		// lowest-HP-rate units, using the same range and count.
		if (attacker.isBeControled) {
			targets = TargetsSelectorUtil.GetTargets (
				TargetSelectType.GetMinHpRateTargets,
                attacker,
                attackActionData.range,
                attackActionData.targetCount);
		}
		foreach (FightUnit target in targets) {
			if (FightRuleUtil.CheckFightUnitHasHp (target) && target.IsCanBeCured) {
                FightRuleUtil.CureCaculate(attacker, target, false);
                ShowTargetSkillTargetEffect (target, target.myTransform);
			}
		}
		attacker.AttackFrameHandler -= DoAttackFrame;
	}
}
