/*
 * Buffs the selected units at the skill frame and shows the attacker's start effect at the effect
 * frame. GuDunSkill, JingZhunSkill and JiHanZhiYongSkill inherit this behaviour.
 */
using System.Collections.Generic;
using UnityEngine;

public class DunQiangSkill : ActionSkill{
    public override void DoSkillFrame() {
		List<FightUnit> targets=TargetsSelectorUtil.GetTargets (
			attackActionData.targetSelectType,
			attacker,
			attackActionData.range,
            attackActionData.targetCount);					
		AddBuffs (targets);
		base.DoSkillFrame ();
	}

    public override void DoEffectFrame() {
		ShowTargetSkillStartEffect (attacker, attacker.attackEffectGameObject.transform);
		base.DoEffectFrame ();
	}
}
