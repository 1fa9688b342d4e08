/*
 * Normal-attack behaviour that launches one projectile per live selected target. StartAttack plays
 * the attack animation and subscribes DoAttackFrame to the attacker's attack-frame event. That
 * handler spawns the start-effect prefab at the missile bone for each target and hands it to
 * createMissle, which subclasses override to attach a different missile component. The handler
 * unsubscribes itself after its first call, and EndAttack also unsubscribes in case the frame
 * never fired.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissileParabolicAttack : IAttack {

    public override void StartAttack ()
    {
        // The animation is started before subscribing, and the handler only runs when the
        // animation raises its attack frame.
        attacker.attack(attackActionData.actionName, false);
        attacker.AttackFrameHandler += DoAttackFrame;
        base.StartAttack();
    }

    public override void initDatas()
    {

    }

    private void DoAttackFrame()
    {
        // The attacker's current target must be alive and startEffect must be set. Otherwise no
        // projectiles are made, but the handler still unsubscribes below.
        if (attacker.CheckTargetAlive() && !string.IsNullOrEmpty(attackActionData.startEffect))
        {
            List<FightUnit> fightUnits = TargetsSelectorUtil.GetTargets(attackActionData.targetSelectType, attacker, attackActionData.range, attackActionData.targetCount);
            foreach (var fightUnit in fightUnits)
            {
                if (FightRuleUtil.CheckFightUnitAlive(fightUnit))
                {
                    GameObject effect = ResourcesManager.GetInstance().CreatePrefab(Define.AttackEffects_Path + attackActionData.startEffect);
                    effect.transform.parent = attacker.myTransform.FindChild(Define.MissileBone).gameObject.transform;
                    // The prefab's world y rotation picks z: +1 when above 0, otherwise -1.
                    effect.transform.localPosition = new Vector3(0, 0, effect.transform.eulerAngles.y > 0 ? 1 : -1);
                    // Reparenting to the attacker's parent keeps the world position but detaches
                    // the projectile from the attacker's movement.
                    effect.transform.parent = attacker.myTransform.parent;
                    createMissle(effect, fightUnit);
                }
            }
        }
        // Removing the handler here makes each StartAttack launch only one volley.
        attacker.AttackFrameHandler -= DoAttackFrame;
    }

    /// <summary>
    /// The default projectile is a MissileBase. Subclasses replace this method to use other missile
    /// components.
    /// </summary>
    public virtual void createMissle(GameObject go, FightUnit target)
    {
        MissileBase missileBase = go.AddComponent<MissileBase>();
        missileBase.sourcesFightUnit = attacker;
        missileBase.targetFightUnit = target;
        missileBase.endEffect = attackActionData.endEffect;
    }

    public override void EndAttack ()
    {
        // Removing the handler again is harmless if it already removed itself, and it stops a late
        // frame from firing after the attack ends.
        attacker.AttackFrameHandler -= DoAttackFrame;
    }
    
}
