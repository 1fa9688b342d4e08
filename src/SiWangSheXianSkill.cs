/*
 * Spawns three visual effects around the attacker on its effect frame. The first copies the
 * attacker's facing and is stretched wide; two copies of a second effect sit 350 units left and
 * 150 units right of the attacker, and the right copy is turned around. Each effect that has a
 * sprite animator destroys itself when its animation completes. Damage and buffs are applied
 * separately, on the skill frame.
 */
using UnityEngine;

public class SiWangSheXianSkill :ActionSkill
{
    public override void DoEffectFrame()
    {
        GameObject obj = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_SiWangSheXian1");
        obj.name = obj.name + "_" + attacker.name;
        obj.transform.localEulerAngles = attacker.spineTransform.localEulerAngles;
        // The effect is first parented to the attack-effect anchor, so the local position below is
        // relative to that anchor. Reparenting it to the attacker's parent afterwards keeps that
        // world placement but stops the effect following the attacker.
        obj.transform.parent = attacker.attackEffectGameObject.transform;
        // An x scale of 100 stretches the effect horizontally only.
        obj.transform.localScale = new Vector3(100f, 1f, 1f);
        obj.transform.localPosition = new Vector3(0, 0, -1);
        obj.transform.parent = attacker.myTransform.parent;
        if (obj.GetComponent<tk2dSpriteAnimator>() != null) {
            obj.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) => {
                Util.SafeDestroy(sprite.gameObject);
            };
        }

        GameObject obj1 = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_SiWangSheXian2");
        obj1.name = obj1.name + "_" + attacker.name;
        obj1.transform.parent = attacker.myTransform.parent;
        // The effect sits 350 units left of the attacker and 2 units lower in z. For example, an
        // attacker at x=500 puts it at x=150.
        obj1.transform.localPosition = new Vector3(attacker.myTransform.localPosition.x-350f, attacker.myTransform.localPosition.y, attacker.myTransform.localPosition.z-2f);
        if (obj1.GetComponent<tk2dSpriteAnimator>() != null) {
            obj1.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) => {
                Util.SafeDestroy(sprite.gameObject);
            };
        }

        GameObject obj2 = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_SiWangSheXian2");
        obj2.name = obj2.name + "_" + attacker.name;
        obj2.transform.parent = attacker.myTransform.parent;
        // A 180-degree turn about y mirrors this copy so it faces the other way from the left one.
        obj2.transform.localEulerAngles = new Vector3(0, 180, 0);
        obj2.transform.localPosition = new Vector3(attacker.myTransform.localPosition.x + 150, attacker.myTransform.localPosition.y, attacker.myTransform.localPosition.z-2f);
        if (obj2.GetComponent<tk2dSpriteAnimator>() != null) {
            obj2.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) => {
                Util.SafeDestroy(sprite.gameObject);
            };
        }

        base.DoEffectFrame();
    }
    public override void DoSkillFrame()
    {
        // Damage and buffs land here, on the skill frame, while the effect frame only spawns
        // visuals.
        DamageAndBuffAction();
        base.DoSkillFrame();
    }
}
