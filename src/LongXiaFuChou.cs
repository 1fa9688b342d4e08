/*
 * Shows a start effect on the attacker, then applies damage and buffs and shakes the battle screen
 * on the skill frame.
 */
using UnityEngine;

public class LongXiaFuChou : ActionSkill {

	public override void DoEffectFrame()
	{
		ShowTargetSkillStartEffect(attacker, attacker.attackEffectGameObject.transform);
		base.DoEffectFrame();
	}

	public override void DoSkillFrame()
	{
		DamageAndBuffAction();
		// The shake starts only after DamageAndBuffAction returns, in the same frame.
		Define.UI_Root_mngr.battle_mngr.shake_screen(2f, 40);
		base.DoSkillFrame();
	}
}
