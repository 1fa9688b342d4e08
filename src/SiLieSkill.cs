/*
 * Works like DunQiangSkill, but also shows the start effect at the attacker's attack anchor before
 * the base effect frame.
 */
using UnityEngine;

public class SiLieSkill : DunQiangSkill {

	public override void DoEffectFrame ()
	{
		ShowTargetSkillStartEffect(attacker, attacker.attackEffectGameObject.transform);
		base.DoEffectFrame ();
	}
}
