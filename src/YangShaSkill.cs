/*
 * A DunQiangSkill variant that also shows the start effect on the attacker at every effect frame.
 */
using UnityEngine;

public class YangShaSkill : DunQiangSkill
{
    public override void DoEffectFrame()
    {
        ShowTargetSkillStartEffect(attacker, attacker.attackEffectGameObject.transform);
        base.DoEffectFrame();
    }
}
