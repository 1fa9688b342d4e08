/*
 * At the skill frame, heals every selected unit that still has HP and can be cured, and shows the
 * target effect on each. Units failing either check are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class CureAllSkill : ActionSkill {

	public override void DoSkillFrame() {
		List<FightUnit> targets = TargetsSelectorUtil.GetTargets (
			attackActionData.targetSelectType,
			attacker,
			attackActionData.range,
			attackActionData.targetCount);

		foreach (FightUnit target in targets) {
			if (FightRuleUtil.CheckFightUnitHasHp(target) && target.IsCanBeCured) {
                FightRuleUtil.CureCaculate(attacker, target, false);
                ShowTargetSkillTargetEffect (target, target.myTransform);
			}
		}
		base.DoSkillFrame ();
	}

}
