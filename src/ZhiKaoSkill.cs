/*
 * Raises the attacker's magic damage rate by effectValues[0] only between beforeDamage and
 * endDamage, which must pair; culture-invariant parsing reads decimals the same in every locale.
 */
using UnityEngine;
using System.Globalization;

public class ZhiKaoSkill : ActionSkill {
	public override void beforeDamage(){
		attacker.magicDamageRateBuff += float.Parse (attackActionData.effectValues [0], CultureInfo.InvariantCulture);
	}

	public override void endDamage(){
		attacker.magicDamageRateBuff -= float.Parse (attackActionData.effectValues [0], CultureInfo.InvariantCulture);
	}

	public override void DoEffectFrame() {
		startGo = ShowTargetSkillStartEffect (attacker,attacker.attackEffectGameObject.transform);
		base.DoEffectFrame ();
	}

	public override void DoSkillFrame() {
		DamageAndBuffAction ();
	}
}
