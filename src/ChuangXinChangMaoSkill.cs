/*
 * Shows the start effect on the attacker at the effect frame and applies damage and buffs at the
 * skill frame. DaDiZhenJi and DuYeJianSheSkill build on it.
 */
using UnityEngine;

public class ChuangXinChangMaoSkill : ActionSkill {

    public override void DoEffectFrame()
    {
        
        ShowTargetSkillStartEffect(attacker, attacker.attackEffectGameObject.transform);
        base.DoEffectFrame();
    }

    public override void DoSkillFrame()
    {
        DamageAndBuffAction();
        base.DoSkillFrame();
    }
}
