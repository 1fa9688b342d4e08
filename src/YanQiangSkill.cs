/*
 * The skill frame deals damage and buffs through doDamageAndBuff. The beforeDamage hook raises the
 * attacker's magic damage rate by the first effect value and endDamage lowers it by the same
 * amount, so the two must run as a pair or the rate stays shifted. Each attached-effect target
 * shows the start effect.
 */
using UnityEngine;
using System.Globalization;

public class YanQiangSkill : ActionSkill
{
    public override void DoSkillFrame()
    {
        doDamageAndBuff();
        base.DoSkillFrame();
    }
    public override void beforeDamage()
    {
        attacker.magicDamageRateBuff += float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
    }
    public override void endDamage()
    {
        attacker.magicDamageRateBuff -= float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
    }

    public override void ShowAttachSkillEffect(FightUnit target)
    {
        ShowTargetSkillStartEffect(target, target.myTransform);
    }
}
