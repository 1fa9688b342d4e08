/*
 * Shakes the screen (0.5, 20) on the effect frame, then behaves as BingFengShu.
 */
using UnityEngine;
/// <summary>
/// 冰锥术
/// </summary>
public class BingZhuiSkill : BingFengShu
{
    public override void DoEffectFrame()
    {
        Define.UI_Root_mngr.battle_mngr.shake_screen(0.5f, 20);
        base.DoEffectFrame();
    }
}
