/*
 * A throwing skill. StartAttack falls back to the plain attack action when no targets are selected
 * or a previous projectile object still exists; otherwise the skill plays. On the skill frame it
 * spawns the start effect at the attacker's missile bone and attaches a MissileTouZhi to it. The
 * missile is aimed at the target at one end along x and is given the full target list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TouZhiSkill : ActionSkill
{
    /// <summary>
    /// Set on each skill frame that finds targets. Unity compares a destroyed object as equal to
    /// null, so StartAttack can use the skill again once this projectile is destroyed.
    /// </summary>
    private GameObject go;
    public override void StartAttack()
    {
        List<FightUnit> targetUnits = TargetsSelectorUtil.GetTargets(
            attackActionData.targetSelectType, attacker, attackActionData.range, attackActionData.targetCount);
        if (targetUnits.Count == 0 || go != null)
        {
            attacker.StartAttackAction();
        }
        else
        {
            base.StartAttack();
        }
    }
    public override void DoSkillFrame()
    {   
        base.DoSkillFrame();
        List<FightUnit> targetUnits = TargetsSelectorUtil.GetTargets(
            attackActionData.targetSelectType, attacker, attackActionData.range, attackActionData.targetCount);
        if (targetUnits.Count == 0)
            return;

        go = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + attackActionData.startEffect);
        go.transform.parent = attacker.myTransform.FindChild(Define.MissileBone).gameObject.transform;
        // The z offset is +1 when the new object's world y rotation is above zero and -1
        // otherwise.
        go.transform.localPosition = new Vector3(0f, 0f, (go.transform.eulerAngles.y > 0f) ? 1f : -1f);
        go.transform.parent = attacker.myTransform.parent;

        // The sort runs on a copy, so targetUnits keeps its selection order when handed to the
        // missile.
        List<FightUnit> newTargets = new List<FightUnit>(targetUnits);
        newTargets.Sort(delegate(FightUnit u1, FightUnit u2)
        {
            int retValue = -1;
            // Against the player group, targets sort by descending x; otherwise they sort by
            // ascending x. For example, targets at x 100, 300 and 200 against the player sort to
            // 300, 200, 100, so the first one is at 300.
            if (attacker.fightGroup.targetGroup.group == FightGroup.GroupType.Player)
                retValue = -(u1.myTransform.localPosition.x).CompareTo(u2.myTransform.localPosition.x);
            else
                retValue = (u1.myTransform.localPosition.x).CompareTo(u2.myTransform.localPosition.x);

            return retValue;
        });
        FightUnit target = newTargets[0];
        MissileTouZhi missile = go.AddComponent<MissileTouZhi>();
        missile.sourcesFightUnit = attacker;
        missile.targeTransform = target.myTransform;
        missile.endEffect = attackActionData.endEffect;
        missile.attackActionData = attackActionData;
        missile.isSkillEffect=true;

        // Each target's three counters go up by one before the missile receives the list.
        foreach (FightUnit one in targetUnits)
        {
            ++one.UnAbleFightCount;
            ++one.UnAbleMoveCount;
            ++one.UnAbleUseSkillCount;
        }
        missile.farAttackFightUnits = targetUnits;
    }
}
