/*
 * At the skill frame, applies the action's buffs to the selected units without showing a start
 * effect, then defers to the base.
 */
using System.Collections.Generic;
using UnityEngine;

public class HpHuDunSkill : ActionSkill {
	public override void DoSkillFrame() {
		List<FightUnit> targets=TargetsSelectorUtil.GetTargets (
			attackActionData.targetSelectType,
			attacker,
			attackActionData.range,
			attackActionData.targetCount);					
		AddBuffs (targets);
		base.DoSkillFrame ();
	}

}
