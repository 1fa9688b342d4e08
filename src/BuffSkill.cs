/*
 * Applies the action's buffs to the units picked by the shared target selector, then continues
 * with the base attack start.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuffSkill : IAttack {

    public override void StartAttack() {
        List<FightUnit> targets = TargetsSelectorUtil.GetTargets(
            attackActionData.targetSelectType,
            attacker,
            attackActionData.range,
            attackActionData.targetCount); // 攻击选择目標
        AddBuffs(targets);
        base.StartAttack();
    }
}
