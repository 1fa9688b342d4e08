/*
 * Plays the start effect at the enemy group's center and deals damage, with effectValues[0] added
 * to the magic damage rate, only when that effect's animation ends. If the enemy group is not
 * live, nothing spawns and no damage occurs.
 */
using DG.Tweening;
using UnityEngine;
using System.Globalization;

/// <summary>
/// 不稳定基点
/// </summary>
public class BuWenDingJiDian : ActionSkill
{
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
        ShowCenterSkillStartEffect(() => {
            doDamageAndBuff();
        });
        base.DoEffectFrame();
    }
}
