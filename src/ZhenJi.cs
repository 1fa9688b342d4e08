/*
 * Shakes the battle screen, then runs the inherited effect frame.
 */
using UnityEngine;

public class ZhenJi : ChuangXinChangMaoSkill {
	public override void DoEffectFrame(){
		Define.UI_Root_mngr.battle_mngr.shake_screen (1, 30);
		base.DoEffectFrame ();
	}
}
