/*
 * Serves as the base for the skill classes. init stores the attacker, action data, sound name and
 * text key, then calls initDatas for subclass setup. Subclasses override StartAttack and EndAttack
 * and share the helpers here. AddBuffs applies each configured buff to each unit. The Show helpers
 * spawn effect prefabs named in the action data, attach them to a unit or to the scene, and
 * destroy them when their tk2d animation ends.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Globalization;

public class IAttack {
    public GameObject startGo;

    public AttackActionData attackActionData;

    public FightUnit attacker;

    public string soundEffect;

    public string show_text_key;

    public virtual void StartAttack() {
    }

    /// <summary>
    /// Stays silent when the sound name is "blank" or when the home screen camera object is active.
    /// </summary>
    public void PlaySE() {
        if (soundEffect != "blank" && !Define.UI_Root_mngr.home_mngr.camera.activeSelf)
        {
            Audio_manager.Ins().play_se(soundEffect, 0.2f);
        }
    }

    public virtual void EndAttack() {
    }

    /// <summary>
    /// Runs at the end of init, after the attacker and data are set, so overrides can read them.
    /// </summary>
    public virtual void initDatas() {
    }

    public virtual void init(FightUnit attacker, AttackActionData attackActionData,string soundEffectName, string text_key = null) {
        this.attacker = attacker;
        this.attackActionData = attackActionData;
        this.soundEffect = soundEffectName;
        this.show_text_key = text_key;
        initDatas();
    }

    /// <summary>
    /// For each unit, tries every non-zero buff id and reads that buff's data at the action's
    /// level. An alive unit gets every buff, while a unit that only has HP gets only self-targeted,
    /// non-dispersible ones. The target and user effects are spawned once per buff added, not once
    /// per unit.
    /// </summary>
    public virtual void AddBuffs(List<FightUnit> fightUnits)
    {
        foreach (FightUnit fightUnit in fightUnits)
        {
            for (int i = 0; i < attackActionData.buffIds.Length; i++)
            {
                int buffId = attackActionData.buffIds[i];
                if (buffId == 0)
                    continue;
                BuffData buffData = Singleton<ResourcesManager>.GetInstance().buffDatas[buffId][attackActionData.level];
                if (FightRuleUtil.CheckFightUnitHasHp(fightUnit) && buffData.buffTargetType == BuffTargetType.SELF && buffData.disperse == Disperse.False)
                {
                    Util.AddBuffEffects(attackActionData.targetEffect, fightUnit.headEffectGameObject.transform);
                    Util.AddBuffEffects(attackActionData.userEffect, attacker.headEffectGameObject.transform);
                    Singleton<BuffManager>.GetInstance().AddNewBuff(fightUnit, attacker, buffData);
                }
                else if (FightRuleUtil.CheckFightUnitAlive(fightUnit))
                {
                    Util.AddBuffEffects(attackActionData.targetEffect, fightUnit.headEffectGameObject.transform);
                    Util.AddBuffEffects(attackActionData.userEffect, attacker.headEffectGameObject.transform);
                    Singleton<BuffManager>.GetInstance().AddNewBuff(fightUnit, attacker, buffData);
                }
            }
        }
    }

    /// <summary>
    /// Spawns the prefab under parent, suffixes its name with the attacker's name, copies the
    /// target's spine rotation and places it at z -1. When its tk2d animation completes, the sprite
    /// fades over 0.2 seconds and its parent object is destroyed. With AttachType.Evn it is moved
    /// to the target's parent, keeping its world position but no longer following the unit.
    /// </summary>
    public GameObject ShowSpineBoneEffect(string effectName, FightUnit target, Transform parent)
    {
        GameObject effectGo = Singleton<ResourcesManager>.GetInstance().CreatePrefab(effectName);
        effectGo.name = effectGo.name + "_" + attacker.name;
        effectGo.transform.parent = parent;
        effectGo.transform.eulerAngles = target.spineTransform.localEulerAngles;
        effectGo.transform.localPosition = new Vector3(0.0f, 0.0f, -1);
        tk2dSpriteAnimator animator = effectGo.GetComponentInChildren<tk2dSpriteAnimator>();
        if (animator != null)
        {
            tk2dSprite tksprite = animator.GetComponent<tk2dSprite>();
            animator.AnimationCompleted = (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) =>
            {
                tksprite.DOFade(0, 0.2f).OnComplete(() =>
                {
                    if (tksprite != null)
                        Util.SafeDestroy(tksprite.transform.parent.gameObject, 0.0f);
                });
            };
        }
        if (attackActionData.attachType == AttachType.Evn)
        {
            effectGo.transform.parent = target.myTransform.parent;
        }
        return effectGo;
    }

    /// <summary>
    /// Returns the spawned object, or null when no start effect is configured.
    /// </summary>
    protected virtual GameObject ShowTargetSkillStartEffect(FightUnit target, Transform attachTransform)
    {
        if (null != attackActionData.startEffect && !string.IsNullOrEmpty(attackActionData.startEffect))
        {
            return ShowSpineBoneEffect(Define.SkillEffects_Path + attackActionData.startEffect, target, attachTransform);
        }
        return null;
    }

    protected virtual void ShowTargetSkillTargetEffect(FightUnit target, Transform attachTransform)
    {
        if (null != attackActionData.targetEffect && !string.IsNullOrEmpty(attackActionData.targetEffect))
        {
            ShowSpineBoneEffect(Define.SkillEffects_Path + attackActionData.targetEffect, target, attachTransform);
        }
    }

    protected virtual void ShowTargetSkillEndEffect(FightUnit target, Transform attachTransform)
    {
        if (null != attackActionData.endEffect && !string.IsNullOrEmpty(attackActionData.endEffect))
        {
            ShowSpineBoneEffect(Define.SkillEffects_Path + attackActionData.endEffect, target, attachTransform);
        }
    }

    /// <summary>
    /// Places the start effect at the attacker's effect point, then slides it along x by
    /// effectValues[1] over effectValues[2] seconds. The offset is negated when the attacker's y
    /// rotation is above 0, so 100 becomes -100. The effect is destroyed without a fade when its
    /// animation completes.
    /// </summary>
    protected virtual void ShowAttackerSkillMoveStartEffect()
    {
        if (null != attackActionData.startEffect && !string.IsNullOrEmpty(attackActionData.startEffect))
        {
            GameObject go = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + attackActionData.startEffect);
            go.transform.parent = attacker.attackEffectGameObject.transform;
            go.transform.eulerAngles = attacker.spineTransform.localEulerAngles;
            go.transform.localPosition = Vector3.zero;
            if (attackActionData.attachType == AttachType.Evn)
            {
                // Reparenting keeps the world position and happens before the slide starts, so the
                // effect then moves in scene space instead of with the attacker.
                go.transform.parent = attacker.myTransform.parent;
            }
            var  tkanimator = go.GetComponentInChildren<tk2dSpriteAnimator>();
            float xOff = float.Parse(attackActionData.effectValues[1], CultureInfo.InvariantCulture);
            if (attacker.spineTransform.localEulerAngles.y > 0)
            {
                xOff *= -1;
            }
            go.transform.DOLocalMoveX(go.transform.localPosition.x + xOff, float.Parse(attackActionData.effectValues[2], CultureInfo.InvariantCulture));
            tkanimator.AnimationCompleted =(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) =>
            {
                Util.SafeDestroy(tkanimator.transform.parent.gameObject, 0.0f);
            };
        }
    }
    
}
