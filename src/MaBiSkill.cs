/*
 * Applies damage and buffs on the skill frame, and raises the attacker's damageRateBuff by the
 * first effect value only while damage is computed. Its attach effect is shown on the target.
 */
using UnityEngine;
using System.Globalization;

public class MaBiSkill : ActionSkill {

	public override void beforeDamage ()
	{
		attacker.damageRateBuff += float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
	}
	
	public override void endDamage ()
	{
		attacker.damageRateBuff -= float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
	}

	public override void DoSkillFrame()
	{
		DamageAndBuffAction();
		base.DoSkillFrame();
	}

	public override void ShowAttachSkillEffect (FightUnit targetUnit)
	{
		// The start effect is placed on the target's hurt-effect anchor, not on the attacker.
		ShowTargetSkillStartEffect(targetUnit, targetUnit.hurtEffectGameObject.transform);
	}
}
