/*
 * On the skill frame, adds the action's buffs to every selected target, then runs the inherited
 * skill frame.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
public class YeXingQuShi : ActionSkill
{
    public override void DoSkillFrame()
    {
        List<FightUnit> targetUnits = TargetsSelectorUtil.GetTargets(
                attackActionData.targetSelectType, attacker,
                attackActionData.range, attackActionData.targetCount);

        AddBuffs(targetUnits);
        base.DoSkillFrame();
    }
}
