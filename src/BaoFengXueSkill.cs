/*
 * Blizzard skill. On the effect frame it shows the start effect at the attacker's attack effect
 * object and the end effect on the attacker. On the skill frame it deals damage through
 * DamageAndBuffAction, adding effectValues[0] to the magic damage rate instead of the physical
 * one.
 */
using UnityEngine;
using System.Globalization;
/// <summary>
/// 暴风雪
/// </summary>
public class BaoFengXueSkill : ActionSkill {
    public override void beforeDamage()
    {
        attacker.magicDamageRateBuff += float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
    }

    public override void endDamage()
    {
        attacker.magicDamageRateBuff -= float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
    }

    public override void DoEffectFrame()
    {
        ShowTargetSkillStartEffect(attacker, attacker.attackEffectGameObject.transform);
        // 在自己当前位置屏幕范围内，播放暴风雪，之后开始对目标造成伤害
        ShowTargetSkillEndEffect(attacker, attacker.myTransform);

        base.DoEffectFrame();
    }

    public override void DoSkillFrame()
    {
        DamageAndBuffAction();
        base.DoSkillFrame();
    }
}
