/*
 * Deals damage on the skill frame and plays the start effect at the enemy group's center on the
 * effect frame, attaching a target effect to each hit unit's hurt effect object. The temporary
 * effectValues[0] bonus goes to the physical or the magic damage rate, depending on the attacker's
 * attack type. BingFengShu, BingZhuiSkill and BingJingHongBao reuse this damage path.
 */
using UnityEngine;
using System.Globalization;

/// <summary>
/// 爆雷术
/// </summary>
public class BaoLeiShu : ActionSkill {
    public override void beforeDamage()
    {
        if (attacker.fightUnitAttribute.attackType == Define.UnitAttackType.Physics)
        {
            attacker.damageRateBuff += float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
        }
        else
        {
            attacker.magicDamageRateBuff += float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
        }
    }
    public override void endDamage()
    {
        // Branches the same way as beforeDamage, so the bonus is taken back from the field it was
        // added to.
        if (attacker.fightUnitAttribute.attackType == Define.UnitAttackType.Physics)
        {
            attacker.damageRateBuff -= float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
        }
        else
        {
            attacker.magicDamageRateBuff -= float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
        }
    }

    public override void DoSkillFrame()
    {
        doDamageAndBuff();
        base.DoSkillFrame();
    }

    public override void DoEffectFrame()
    {
        ShowCenterSkillStartEffect();
        base.DoEffectFrame();
    }


    public override void ShowAttachSkillEffect(FightUnit targetUnit)
    {
        ShowTargetSkillTargetEffect(targetUnit, targetUnit.hurtEffectGameObject.transform);
    }

}
