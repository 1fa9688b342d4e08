/*
 * A normal attack that, when the attacker's target check passes, deals normal-attack damage to
 * every selected target. It also shows the target and start effects on each of them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThunderAttack : NormalAttack
{
    public override void DoAttackFrame()
    {
        if (attacker.CheckTargetAlive())
        {
            List<FightUnit> targets = TargetsSelectorUtil.GetTargets(
                    attackActionData.targetSelectType, attacker, attackActionData.range, attackActionData.targetCount);
            foreach (FightUnit target in targets)
            {
                FightRuleUtil.NormalAttackDamage(attacker, target, false);
                ShowTargetSkillTargetEffect(target, target.myTransform);
                ShowTargetSkillStartEffect(target, target.myTransform);
            }
        }
        // The handler unsubscribes itself after it runs, whether or not any target was hit.
        attacker.AttackFrameHandler -= DoAttackFrame;
    }
}
