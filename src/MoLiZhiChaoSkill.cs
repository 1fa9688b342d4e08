/*
 * On the skill frame, puts one buff on the attacker and a second buff on each live selected
 * target, with a visual effect on each head anchor. The buff data is looked up by buff id and then
 * by skill level.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoLiZhiChaoSkill : ActionSkill
{
	public override void DoSkillFrame()
	{
		Util.AddBuffEffects(attackActionData.userEffect, attacker.headEffectGameObject.transform);
		// The first buff id is always the self-buff. Both lookups need an entry at
		// attackActionData.level.
		BuffManager.GetInstance().AddNewBuff(attacker, attacker, ResourcesManager.GetInstance().buffDatas[attackActionData.buffIds[0]][attackActionData.level]);
		List<FightUnit> fightUnits = TargetsSelectorUtil.GetTargets(attackActionData.targetSelectType, attacker, attackActionData.range, attackActionData.targetCount);
		foreach(FightUnit fightUnit in fightUnits)
		{
			if(FightRuleUtil.CheckFightUnitAlive(fightUnit))
			{
				Util.AddBuffEffects(attackActionData.targetEffect, fightUnit.headEffectGameObject.transform);
				// The second buff id goes to the targets. The attacker is passed as the source of
				// the buff.
				BuffManager.GetInstance().AddNewBuff(fightUnit, attacker, ResourcesManager.GetInstance().buffDatas[attackActionData.buffIds[1]][attackActionData.level]);
			}
		}
		base.DoSkillFrame();
	}
}
