/*
 * A ranged suppression skill. The effect frame picks the first selected target. The skill frame
 * spawns the start effect at the attacker; when its opening animation ends, it switches to a
 * second animation and slides horizontally to the target at a fixed speed. On arrival the
 * projectile is destroyed and an optional end effect plays. A live target then takes damage
 * through the shield check and may also receive the action's buffs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;
using System.Globalization;

public class YuanChengYaZhi:ActionSkill
{
    /// <summary>
    /// Set by DoEffectFrame and kept between uses. The skill frame does nothing while this is null,
    /// and an effect frame that finds no targets leaves the previous target in place.
    /// </summary>
    private FightUnit target;
    private float speed = 1600f;

    public override void DoSkillFrame()
    {
        if (target == null)
        {
            return;
        }
        GameObject go = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + attackActionData.startEffect);
        go.transform.parent = attacker.attackEffectGameObject.transform;
        go.transform.eulerAngles = attacker.spineTransform.localEulerAngles;
        // Time comes from the world-space x gap. For example, 800 units apart at 1600 per second
        // gives 0.5 seconds.
        float distance = Mathf.Abs(attacker.myTransform.position.x - target.myTransform.position.x);
        float time = distance / speed;
        if (attackActionData.attachType == AttachType.Evn) {
            go.transform.parent = attacker.myTransform.parent;
        }
        // Only the attacker's x is used; y is fixed at 30.
        go.transform.localPosition = new Vector3(attacker.myTransform.localPosition.x, 30f,((go.transform.eulerAngles.y > 0f) ? 1f : -1f));
       
        go.GetComponentInChildren<tk2dSpriteAnimator>().AnimationCompleted = delegate(tk2dSpriteAnimator sprite,tk2dSpriteAnimationClip clip)
        {
            sprite.Play("Skill_Effect_YuanChengYaZhi2");
            go.transform.DOLocalMoveX(target.myTransform.localPosition.x, time).SetEase(Ease.Linear).OnComplete(delegate()
            {
                Util.SafeDestroy(go);
                if (!string.IsNullOrEmpty(attackActionData.endEffect))
                {
                    GameObject endEffect = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + attackActionData.endEffect);
                    endEffect.transform.parent = target.myTransform.parent;
                    endEffect.transform.eulerAngles = go.transform.localEulerAngles;
                    endEffect.transform.localPosition = go.transform.localPosition;
                    endEffect.transform.parent = go.transform.parent;
                    endEffect.GetComponentInChildren<tk2dSpriteAnimator>().AnimationCompleted = delegate(tk2dSpriteAnimator sprite1, tk2dSpriteAnimationClip clip1)
                    {
                        Util.SafeDestroy(endEffect);
                    };
                }
                if (FightRuleUtil.CheckFightUnitAlive(target))
                {
                    int damageValue ;
                    // Bosses take the attacker's physical attack scaled by the second effect
                    // value. Other units lose a fraction of their max HP set by the first effect
                    // value; for example, a factor of 0.1 on 5000 max HP gives 500.
                    if (target.fightUnitAttribute.armyType == ArmyType.Boss)
                    {
                        float factor = float.Parse(attackActionData.effectValues[1], CultureInfo.InvariantCulture);
                        damageValue = Mathf.RoundToInt(factor * attacker.PhysicalAttackPower);
                    }
                    else
                    {
                        float factor = float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
                        damageValue = Mathf.RoundToInt(target.MaxHP * factor);
                    }
                    FightRuleUtil.CheckHurtHudun(damageValue, attacker, target, false, true, false);
                    // The third effect value is a probability. For example, 0.3 becomes 30, which
                    // beats the integer Random.Range(0, 100) result (0 to 99) for 30 of its 100
                    // values.
                    if (float.Parse(attackActionData.effectValues[2], CultureInfo.InvariantCulture) * 100f > UnityEngine.Random.Range(0, 100))
                    {
                        List<FightUnit> units = new List<FightUnit>();
                        units.Add(target);
                        AddBuffs(units);
                    }
                }
            });
        };
        base.DoSkillFrame();
    }
    public override void DoEffectFrame()
    {
        List<FightUnit> targets = TargetsSelectorUtil.GetTargets(
            attackActionData.targetSelectType, attacker,
            attackActionData.range, attackActionData.targetCount);

        if (targets.Count > 0)
        {
            target = targets[0];
        }
        base.DoEffectFrame();
    }
    
}
