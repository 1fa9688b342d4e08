/*
 * Each skill frame shakes the screen and deals skill damage to every selected target. During that
 * damage, the attacker's damage rate is raised by the first effect value and lowered again
 * afterwards. The start effect is shown only on every second frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class XieQuanSkill:ActionSkill
{
    /// <summary>
    /// Counts skill frames and resets to zero at 8, so the start effect shows on the 2nd, 4th, 6th
    /// and 8th call of each cycle.
    /// </summary>
    int count = 0;

    public override void DoSkillFrame()
    {
        Define.UI_Root_mngr.battle_mngr.shake_screen(1.5f,40);
        List<FightUnit> targetUnits = TargetsSelectorUtil.GetTargets(
            attackActionData.targetSelectType, attacker, attackActionData.range, attackActionData.targetCount);

        attacker.damageRateBuff += float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
        foreach (FightUnit targetUnit in targetUnits)
        {
            FightRuleUtil.SkillAttackDamage(attacker, targetUnit);
        }
        attacker.damageRateBuff -= float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);

        count++;
        if (count % 2 == 0)
        {
            ShowTargetSkillStartEffect(attacker, attacker.attackEffectGameObject.transform);
        }
        if (count == 8)
        {
            count = 0;
        }
    }
}
