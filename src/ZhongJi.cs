/*
 * Shows the start effect, then applies shared damage and buffs on the skill frame.
 */
using UnityEngine;

public class ZhongJi : ActionSkill {
	public override void DoEffectFrame(){
		ShowTargetSkillStartEffect (attacker,attacker.attackEffectGameObject.transform);
		base.DoEffectFrame ();
	}

	public override void DoSkillFrame() {
		DamageAndBuffAction ();
		base.DoSkillFrame ();
	}
}
