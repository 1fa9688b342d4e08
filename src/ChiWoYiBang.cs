/*
 * The effect frame shows the attacker's moving start effect, and the skill frame applies damage
 * and buffs.
 */
using UnityEngine;

public class ChiWoYiBang : ActionSkill {

    public override void DoEffectFrame(){
		ShowAttackerSkillMoveStartEffect();
		base.DoEffectFrame ();
	}

	public override void DoSkillFrame(){
		DamageAndBuffAction ();
		base.DoSkillFrame ();
	}
}
