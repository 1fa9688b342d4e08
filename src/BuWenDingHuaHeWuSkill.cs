/*
 * Throws an unstable compound. On the skill frame, a projectile spawned at the attacker's attack
 * effect object jumps in an arc to the enemy group's center while rotating to 90 degrees on z. On
 * landing it deals damage with a magic rate bonus, applies one random buff per living target,
 * plays the end clip and destroys itself when that clip ends. The frame handler unsubscribes right
 * away, so the damage arrives only when the tween completes.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;


/// <summary>
/// 不稳定化合物
/// </summary>
public class BuWenDingHuaHeWuSkill : ActionSkill
{
    FightUnit target;
    /// <summary>
    /// Flight speed in units per second, used to derive the jump time.
    /// </summary>
    float speed = 800f;

    public override void DoSkillFrame()
    {
        // This checks the attacker's own group; doDamageAndBuff still returns early on landing if
        // the enemy group is gone.
        if (attacker.fightGroup.IsLive())
        {
            GameObject go = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + attackActionData.startEffect);
            go.transform.parent = attacker.attackEffectGameObject.transform;
            go.transform.eulerAngles = attacker.spineTransform.localEulerAngles;
            go.transform.localPosition = new Vector3(0, 0, go.transform.eulerAngles.y > 0 ? 1 : -1);

            Vector3 targetEffectVector = attacker.fightGroup.targetGroup.Center;

            float distance = Mathf.Abs(attacker.myTransform.position.x - targetEffectVector.x);
            float time = distance / speed;
            // Example: 400 units apart gives 0.5 s, clamped up to 0.8 s; 1200 apart gives 1.5 s,
            // clamped down to 1 s.
            time = Mathf.Clamp(time, 0.8f, 1);
            if (attackActionData.attachType == AttachType.Evn)
            {
                go.transform.parent = attacker.myTransform.parent;
            }
            Vector3 lastRot = go.transform.localEulerAngles;
            go.transform.DOLocalRotate(new Vector3(lastRot.x, lastRot.y, 90F), time);
            go.transform.DOLocalJump(targetEffectVector, 100, 1, time).SetEase(Ease.Linear).OnComplete(() =>
            {
                // The rotation is restored before the end clip plays, so the clip is not shown
                // tilted.
                go.transform.localEulerAngles = lastRot;
                DamageAndBuffAction();
                tk2dSpriteAnimator anim = go.GetComponentInChildren<tk2dSpriteAnimator>();
                anim.Play(attackActionData.endEffect);
                anim.AnimationCompleted = (sprite, clip) =>
                {
                    Util.SafeDestroy(go);
                };
            });
        }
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

    public override void AddBuffs(List<FightUnit> fightUnits)
    {
        foreach (FightUnit targetUnit in fightUnits)
        {
            if (FightRuleUtil.CheckFightUnitAlive(targetUnit))
            {
                // Random.Range with ints excludes the upper bound, so each entry is equally
                // likely. For example, buffIds {0, 12} gives a buff half the time, since 0 adds
                // nothing.
                int buffId = attackActionData.buffIds[UnityEngine.Random.Range(0, attackActionData.buffIds.Length)];
                if (buffId != 0)
                {
                    Util.AddBuffEffects(attackActionData.targetEffect, targetUnit.headEffectGameObject.transform);
                    Singleton<BuffManager>.GetInstance().AddNewBuff(targetUnit, attacker, Singleton<ResourcesManager>.GetInstance().buffDatas[buffId][attackActionData.level]);
                }
            }
        }
    }

}
