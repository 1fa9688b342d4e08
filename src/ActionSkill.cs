/*
 * Base behavior for a skill cast. StartAttack may show a battle caption, then plays the attack
 * animation and subscribes DoSkillFrame and DoEffectFrame to the attacker's frame events. Each
 * handler removes itself, so a handler whose override calls base runs once per subscription.
 * EndAttack removes both again and destroys any startGo. Damage goes through doDamageAndBuff: it
 * selects targets, wraps the hits in beforeDamage and endDamage so the effectValues[0] rate bonus
 * exists only while hits are computed, applies buffs first, then damages each living target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Globalization;
//技能Buff
public class ActionSkill : IAttack {

    public override void StartAttack()
    {
        // A caption appears only when a text key is set; the last argument tells whether the
        // attacker belongs to the local player's group.
        if (show_text_key != null && show_text_key != string.Empty)
        {
            var uname = attacker.fightUnitAttribute.role_name;
            Define.UI_Root_mngr.show_battle_info(uname, show_text_key, attacker.fightGroup == Singleton<FightManager>.GetInstance().mineGroup);
        }

        attacker.attack(attackActionData.actionName);
        attacker.SkillFrameHandler += DoSkillFrame;
        attacker.EffectFrameHandler += DoEffectFrame;
        base.StartAttack();
    }

    public virtual void DoSkillFrame()
    {
        // Removing the handler here makes it one-shot; an override that neither calls base nor
        // unsubscribes itself stays subscribed and runs again on the next frame event.
        attacker.SkillFrameHandler -= DoSkillFrame;
    }

    public virtual void DoEffectFrame()
    {

        attacker.EffectFrameHandler -= DoEffectFrame;

    }


    public override void EndAttack()
    {
        // Removing a delegate that is no longer subscribed has no effect, so this is harmless
        // after the handlers have removed themselves.
        attacker.SkillFrameHandler -= DoSkillFrame;
        attacker.EffectFrameHandler -= DoEffectFrame;

        if (startGo)
        {
            Util.SafeDestroy(startGo);
        }
    }


    public virtual void beforeDamage()
    {
        // The invariant culture makes "0.5" read as one half on any device locale; endDamage
        // subtracts the same parsed value, so the two calls must stay paired.
        attacker.damageRateBuff += float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
    }

    public virtual void endDamage()
    {
        attacker.damageRateBuff -= float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
    }

    public virtual void DamageAndBuffAction()
    {
        doDamageAndBuff();
    }
    public virtual void doDamageAndBuff()
    {
        // Returning before beforeDamage means the bonus is never added without its matching
        // removal.
        if (!attacker.fightGroup.targetGroup.IsLive())
            return;
        List<FightUnit> targets = TargetsSelectorUtil.GetTargets(attackActionData.targetSelectType, attacker, attackActionData.range, attackActionData.targetCount);
        beforeDamage();
        AddBuffs(targets);
        foreach (FightUnit targetUnit in targets)
        {
            if (FightRuleUtil.CheckFightUnitAlive(targetUnit))
            {
                FightRuleUtil.SkillAttackDamage(attacker, targetUnit);
                ShowAttachSkillEffect(targetUnit);
            }
        }
        endDamage();
    }

    /// <summary>
    /// 显示受击效果
    /// </summary>
    /// <param name="target"></param>
    public virtual void ShowAttachSkillEffect(FightUnit target)
    {
    }

    public virtual void ShowCenterSkillStartEffect(Action a = null)
    {
        if (attacker.fightGroup.targetGroup.IsLive())
        {
            Vector3 targetEffectVector = attacker.fightGroup.targetGroup.Center;
            GameObject go = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + attackActionData.startEffect);
            go.transform.parent = attacker.myTransform.parent;
            go.transform.eulerAngles = attacker.spineTransform.localEulerAngles;
            // The effect sits at the enemy group's center x and the attacker's y, with z of 1 or
            // -1 depending on whether its y rotation is positive.
            go.transform.localPosition = new Vector3(targetEffectVector.x, attacker.myTransform.localPosition.y, go.transform.eulerAngles.y > 0 ? 1 : -1);
            tk2dSpriteAnimator anim = go.GetComponentInChildren<tk2dSpriteAnimator>();
            tk2dSprite tksprite = anim.GetComponent<tk2dSprite>();
            // When the animation ends, the callback runs first; then the sprite fades over 0.2 s
            // and the sprite's parent object is destroyed. If the enemy group is not live, nothing
            // spawns and the callback never runs.
            anim.AnimationCompleted = (sprite, clip) =>
            {
                if (a != null)
                {
                    a();
                }
                tksprite.DOFade(0, 0.2f).OnComplete(() =>
                {
                    Util.SafeDestroy(tksprite.transform.parent.gameObject);
                });
            };
        }
    }
}
