/*
 * Shows a start effect on the attacker, then applies this skill's buffs to every selected target
 * on the skill frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class NuHou : ActionSkill {

	public override void DoEffectFrame ()
	{
		ShowTargetSkillStartEffect(attacker, attacker.attackEffectGameObject.transform);
		base.DoEffectFrame();
	}

	public override void DoSkillFrame()
	{
		List<FightUnit> fightUnits = TargetsSelectorUtil.GetTargets(attackActionData.targetSelectType, attacker, attackActionData.range, attackActionData.targetCount);
		// No alive check is made here. The selection is passed straight to AddBuffs.
		AddBuffs(fightUnits);
		base.DoSkillFrame();
	}
}
