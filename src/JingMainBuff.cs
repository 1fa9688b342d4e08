/*
 * Sets up a delayed burst on the buffed unit. At start it registers a handler in OnHudunList,
 * places an effect at the unit's attack anchor and starts doDamage on FightManager. After
 * effectValues[1] seconds, doDamage plays the burst animation, strikes every living enemy with a
 * temporarily raised damage rate, and leaves ClearBuff to the end of that animation. BuffEnd
 * undoes the registration and uses burstStarted to decide whether it still owns the effect object.
 */
using System.Collections;
using UnityEngine;

public class JingMainBuff : Buff
{
    private GameObject dungo;
    private Coroutine burstRoutine;
    private bool burstStarted;
    protected override void BuffStart()
    {
        targetUnit.OnHudunList.Add(OnHudun);
        dungo = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_JingMian1");
        // Unity keeps the world position when the parent changes. Parenting to the attack anchor,
        // zeroing the local position and then reparenting to the unit's parent therefore leaves
        // the effect on the anchor's spot, without it following the unit afterwards.
        dungo.transform.parent = targetUnit.attackEffectGameObject.transform;
        dungo.transform.eulerAngles = targetUnit.spineTransform.localEulerAngles;
        dungo.transform.localPosition = Vector3.zero;
        dungo.transform.parent = targetUnit.myTransform.parent;

        burstRoutine = Singleton<FightManager>.GetInstance().StartCoroutine(doDamage());
    }

    /// <summary>
    /// Ignores its arguments and always returns 0.
    /// </summary>
    protected int OnHudun(params object[] objs)
    {
        return 0;
    }

    protected override void BuffEnd()
    {
        targetUnit.OnHudunList.Remove(OnHudun);
        // A pending burst is cancelled when the buff ends; if the burst never started, the effect
        // object is removed together with the buff.
        if (burstRoutine != null)
        {
            Singleton<FightManager>.GetInstance().StopCoroutine(burstRoutine);
            burstRoutine = null;
        }
        if (!burstStarted && dungo)
        {
            Util.SafeDestroy(dungo, 0f);
        }
    }
    
    private IEnumerator doDamage()
    {
        yield return new WaitForSeconds(effectValues[1]);
        // The burst is skipped if the effect was destroyed or hidden during the wait.
        if (dungo && dungo.activeSelf)
        {
            tk2dSpriteAnimator play = dungo.GetComponent<tk2dSpriteAnimator>();
            if (play)
            {
                GameObject dun1go = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_JingMian2");
                dun1go.transform.parent = dungo.transform;
                dun1go.transform.eulerAngles = targetUnit.spineTransform.localEulerAngles;
                dun1go.transform.localPosition = new Vector3(300f, 0f, 0f);
                dun1go.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = delegate (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
                {
                    Util.SafeDestroy(sprite.gameObject, 0f);
                };

                // Set before the animation plays, so BuffEnd leaves the effect alone from here on;
                // the completion callback below destroys it instead.
                burstStarted = true;
                play.Play("Skill_Effect_JingMian2");
                play.AnimationCompleted = delegate (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
                {
                    ClearBuff();
                    Util.SafeDestroy(sprite.gameObject, 0f);
                };

                // The rate is raised only around the damage calls and lowered right after. For
                // example, a rate of 1 with effectValues[0] of 0.5 is 1.5 during the hits and 1
                // again afterwards.
                float damageRate = effectValues[0];
                targetUnit.damageRateBuff += damageRate;
                if (targetUnit.fightGroup.targetGroup.IsLive())
                {
                    foreach (FightUnit targetFightUnit in targetUnit.fightGroup.targetGroup.fightUnits)
                    {
                        if (FightRuleUtil.CheckFightUnitAlive(targetFightUnit))
                        {
                            FightRuleUtil.SkillAttackDamage(targetUnit, targetFightUnit);
                        }
                    }
                }

                targetUnit.damageRateBuff -= damageRate;
            }
        }
    }
}
