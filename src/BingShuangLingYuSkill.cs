/*
 * Frost field skill. The effect frame spawns the field animation on the attacker, facing by group
 * side; after the animation and a 0.2 s fade it applies the configured buffs and sends the
 * attacker to SearchTargetState. Each skill frame lowers every living target's attack speed rate
 * by effectValues[1]. Once the call count reaches effectValues[2], a single freeze buff (buff data
 * 117 at the skill level) goes to the living targets of that call.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Globalization;
/// <summary>
/// 冰霜领域
/// </summary>
public class BingShuangLingYuSkill : ActionSkill
{
    /// <summary>
    /// Set when the freeze is applied, so one instance never applies it twice.
    /// </summary>
    private bool isFrozen = false;//是否冻结了
    /// <summary>
    /// Number of DoSkillFrame calls on this instance; it is counted even when the enemy group is
    /// dead.
    /// </summary>
    private int count = 0;

    public override void DoEffectFrame()
    {
        GameObject go = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + attackActionData.startEffect);
        go.transform.parent = attacker.myTransform;
        if ((int)attacker.fightGroup.group == (int)Define.GroupType.Right)
        {
            go.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        }
        else
        {
            go.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        go.transform.position = Common.set_v3(0, attacker.myTransform.position.y, attacker.myTransform.position.z + go.transform.localEulerAngles.y > 0 ? 1 : -1);

        tk2dSprite tksprite = go.GetComponentInChildren<tk2dSprite>();
        tk2dSpriteAnimator anim = go.GetComponentInChildren<tk2dSpriteAnimator>();
        anim.AnimationCompleted = (sprite, clip) =>
        {
            tksprite.DOFade(0, 0.2F).OnComplete(() =>
            {
                List<FightUnit> targets = TargetsSelectorUtil.GetTargets(attackActionData.targetSelectType, attacker, attackActionData.range, attackActionData.targetCount);
                AddBuffs(targets);
                Util.SafeDestroy(sprite.gameObject);
                attacker.changeMachineState(StateType.SearchTargetState);
            });
        };
        // Unity keeps world position on reparenting, so an Evn effect stays where it spawned
        // instead of moving with the attacker.
        if (attackActionData.attachType == AttachType.Evn)
        {
            go.transform.parent = attacker.myTransform.parent;
        }

        base.DoEffectFrame();
    }

    public override void DoSkillFrame()
    {
        count++;//执行的次数
        if (!attacker.fightGroup.targetGroup.IsLive())
            return;
        List<FightUnit> targets = TargetsSelectorUtil.GetTargets(attackActionData.targetSelectType, attacker, attackActionData.range, attackActionData.targetCount);

        beforeDamage();
        foreach (FightUnit targetUnit in targets)
        {
            if (FightRuleUtil.CheckFightUnitAlive(targetUnit))
            {
                // The reduction builds up across calls and is not reverted in this class.
                targetUnit.attackSpeedRateBuff -= float.Parse(attackActionData.effectValues[1], CultureInfo.InvariantCulture);
            }
        }
        endDamage();

        // Example: with effectValues[2] = "3", the first two calls only slow the targets, the
        // third also freezes them, and later calls only slow again.
        if (count >= int.Parse(attackActionData.effectValues[2]) && !isFrozen)
        {
            isFrozen = true;
            BuffData buffData = Singleton<ResourcesManager>.GetInstance().buffDatas[117][attackActionData.level];
            foreach (FightUnit targetUnit in targets)
            {
                if (FightRuleUtil.CheckFightUnitAlive(targetUnit))
                {
                    Singleton<BuffManager>.GetInstance().AddNewBuff(targetUnit, attacker, buffData);
                }
            }
        }
        base.DoSkillFrame();
    }

}
