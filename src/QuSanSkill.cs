/*
 * Clears debuffs from each selected target and shows the target effect on its hurt anchor, then
 * runs the base skill frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuSanSkill : ActionSkill {

	public override void DoSkillFrame()
	{
		List<FightUnit> fightUnits = TargetsSelectorUtil.GetTargets(attackActionData.targetSelectType, attacker, attackActionData.range, attackActionData.targetCount);
		foreach(FightUnit fightUnit in fightUnits)
		{
			// No alive check is made, so every unit the selector returns is cleansed.
			fightUnit.ClearDebuffs();
			ShowTargetSkillTargetEffect(fightUnit, fightUnit.hurtEffectGameObject.transform);
		}
		base.DoSkillFrame();
	}
}
