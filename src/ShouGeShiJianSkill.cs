/*
 * Marks a single target and then kills it outright. StartAttack runs a coroutine one frame later
 * that picks the target, remembers it in targetUnit, and plays a sweeping marker that gives way to
 * a second effect. On the effect frame a beam is stretched from the attacker to the target. On the
 * skill frame the target is killed through its group's DoDead, if it is still alive. The skill
 * frame depends on the coroutine having set targetUnit first.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class ShouGeShiJianSkill : ActionSkill
{
    FightUnit targetUnit;

    public override void StartAttack()
    {
        base.StartAttack();
        // The coroutine runs on the FightManager, so it is not tied to this object's lifetime.
        FightManager.GetInstance().StartCoroutine(start()); 
    }

    float y;
    IEnumerator start()
    {
        // Waiting one frame delays target selection until after base.StartAttack has run.
        yield return null;
        if (attacker.fightGroup.targetGroup.IsLive())
        {
            List<FightUnit> fights = TargetsSelectorUtil.GetTargets(attackActionData.targetSelectType, attacker, attackActionData.range, attackActionData.targetCount);
            // This needs at least one selected target.
            targetUnit = fights[0];


            // The attack anchor is briefly moved under the target to read its y in the target's
            // local space, and then its old parent is restored.
            Transform temp = attacker.attackEffectGameObject.transform.parent;
            attacker.attackEffectGameObject.transform.parent = targetUnit.myTransform;
            y = attacker.attackEffectGameObject.transform.localPosition.y;
            attacker.attackEffectGameObject.transform.parent = temp;


            GameObject go = ResourcesManager.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_SGSJ0"); 
            go.transform.parent = targetUnit.myTransform;
            // The same trick is used on the hurt anchor to read its x in the target's local space.
            Transform t1 = targetUnit.hurtEffectGameObject.transform.parent;
            targetUnit.hurtEffectGameObject.transform.parent = targetUnit.myTransform;
            // The marker starts 30 to the left of the hurt anchor, at the attacker's anchor
            // height, and 10 below the target's z.
            Vector3 pos = new Vector3(targetUnit.hurtEffectGameObject.transform.localPosition.x - 30, y, targetUnit.myTransform.localPosition.z - 10);
            go.transform.localPosition = pos;
            targetUnit.hurtEffectGameObject.transform.parent = t1;


            // The tweens run one after another, 0.2 s each. If the hurt anchor is at x = h, the
            // marker goes from h-30 to h+30 and then back to h.
            Tweener t_1 = go.transform.DOLocalMoveX(pos.x + 60, 0.2f);

            Tweener t_2 = go.transform.DOLocalMoveX(pos.x + 30, 0.2f);
            Sequence s1 = DOTween.Sequence();
            s1.Append(t_1);
            s1.Append(t_2);
            // When the sweep ends, the marker is swapped for an SGSJ2 effect in the same place,
            // which destroys itself when its animation finishes.
            s1.OnComplete(() =>
            {
                Util.SafeDestroy(go);
                GameObject go1 = ResourcesManager.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_SGSJ2"); 
                go1.transform.parent = go.transform.parent;
                go1.transform.localPosition = go.transform.localPosition;

                go1.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = ((sprite, clip) =>
                {
                    Util.SafeDestroy(sprite.gameObject);
                });
            });
        }
    }

    /// <summary>
    /// Draws a beam between the attacker's attack anchor and the target. The beam's x scale is the
    /// distance divided by 336 and it sits at the horizontal midpoint, so 672 units apart gives a
    /// scale of 2.
    /// </summary>
    void jiGuang()
    {

        GameObject go1 = ResourcesManager.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_SGSJ3");
        Transform temp = attacker.attackEffectGameObject.transform.parent;
        // Putting the attack anchor under the target's parent puts both positions in the same
        // space for the distance and midpoint maths. The old parent is put back afterwards.
        attacker.attackEffectGameObject.transform.parent = targetUnit.myTransform.parent;
        float dis = Util.Distance(attacker.attackEffectGameObject.transform.localPosition, targetUnit.myTransform.localPosition);
        // Parented first, so the scale and position below are in the battlefield's space.
        go1.transform.parent = targetUnit.myTransform.parent;
        float scale = dis / 336;
        go1.transform.localScale = new Vector3(scale, 1, 1);
        // The y comes from the attack anchor and the z from the attacker's own transform.
        go1.transform.localPosition = new Vector3((attacker.attackEffectGameObject.transform.localPosition.x + targetUnit.myTransform.localPosition.x) / 2, attacker.attackEffectGameObject.transform.localPosition.y, attacker.myTransform.localPosition.z);
        attacker.attackEffectGameObject.transform.parent = temp;

        go1.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = ((sprite, clip) =>
        {
            Util.SafeDestroy(sprite.gameObject);
        });
    }

    public override void DoEffectFrame()
    {
        ShowTargetSkillStartEffect(attacker, attacker.attackEffectGameObject.transform);
        // The beam uses targetUnit, so it needs the coroutine to have picked a target before this
        // frame.
        jiGuang();
        base.DoEffectFrame();
    }

    public override void DoSkillFrame()
    {
        // If there is no live target, the method returns before base.DoSkillFrame.
        if (!FightRuleUtil.CheckFightUnitAlive(targetUnit)) return;
        // The target is killed outright through its group, with no damage calculation.
        targetUnit.fightGroup.DoDead(targetUnit);
        ShowTargetSkillTargetEffect(targetUnit, targetUnit.hurtEffectGameObject.transform);
        base.DoSkillFrame();
    }
}
