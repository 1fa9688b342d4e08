/// <summary>
/// Works like DunQiangSkill, but its effect frame shakes the screen and shows both the start effect
/// at the attacker's attack anchor and the end effect on the attacker's own transform, before the
/// base effect frame runs.
/// </summary>
public class PaoXiaoSkill : DunQiangSkill 
{
    public override void DoEffectFrame()
    {
	    Define.UI_Root_mngr.battle_mngr.shake_screen(0.5f,10);
        ShowTargetSkillStartEffect(attacker, attacker.attackEffectGameObject.transform);
	    ShowTargetSkillEndEffect(attacker, attacker.myTransform);
        base.DoEffectFrame();
    }
}
