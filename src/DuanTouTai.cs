/*
 * At the skill frame, if the attacker's target is alive, it makes two hurt calls involving the
 * first selected unit. The attacker's start effect is shown whether or not the hits happen.
 */
using UnityEngine;
using System.Globalization;

public class DuanTouTai : ActionSkill {
    public override void DoSkillFrame() {
        if (attacker.CheckTargetAlive()) {
            var targets = TargetsSelectorUtil.GetTargets(
                attackActionData.targetSelectType,
                attacker,
                attackActionData.range,
                attackActionData.targetCount);
            var target = targets[0];
            // The first value is effectValues[0] of the attacker's current HP; for example, 0.1 of
            // 800 HP gives 80. This call passes target before attacker, the reverse order of the
            // second call.
            var p = attacker.currentHp * float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);

            FightRuleUtil.CheckHurt(Mathf.RoundToInt(p), target, attacker, true, true, false);

            int hurtValue;
            // Bosses take effectValues[2] times the attacker's physical attack. Other units lose
            // effectValues[1] of their max HP; for example, 0.15 of 2000 gives 300.
            if (target.fightUnitAttribute.armyType == ArmyType.Boss) {
                var bloodPercent = float.Parse(attackActionData.effectValues[2], CultureInfo.InvariantCulture);
                hurtValue = Mathf.RoundToInt(bloodPercent * attacker.PhysicalAttackPower);
            }
            else {
                var bloodPercent = float.Parse(attackActionData.effectValues[1], CultureInfo.InvariantCulture); // 伤血百分比
                hurtValue = Mathf.RoundToInt(target.MaxHP * bloodPercent);
            }
            FightRuleUtil.CheckHurt(hurtValue, attacker, target, true, true, false);

        }

        ShowTargetSkillStartEffect(attacker, attacker.attackEffectGameObject.transform);
        base.DoSkillFrame();
    }
}
