/*
 * Sends a projectile effect horizontally from the attacker to a random unit of the target group,
 * moving at Define.MissileMoveSpeed with linear easing. On arrival it deals skill damage to every
 * live target-group unit closer than the second effect value, with the attacker's magic damage
 * rate raised by the first effect value only for that loop. It then plays the second animation and
 * destroys itself when that animation finishes. Nothing spawns if the target group is not alive.
 */
using UnityEngine;
using DG.Tweening;
using System.Globalization;

public class YuLeiSkill:ActionSkill
{
    public override void DoSkillFrame()
    {
        if (!attacker.fightGroup.targetGroup.IsLive())
        {
            return;
        }

        GameObject go = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_YuLei1");
        go.transform.parent = attacker.attackEffectGameObject.transform;
        go.transform.eulerAngles = attacker.spineTransform.localEulerAngles;
        go.transform.localPosition = Vector3.zero;
        go.transform.parent = attacker.myTransform.parent;
        // Keeps the x reached after reparenting, takes y from the attacker, and uses a z one unit
        // below the attacker's.
        go.transform.localPosition = new Vector3(go.transform.localPosition.x,attacker.myTransform.localPosition.y,attacker.myTransform.localPosition.z-1f);
        FightUnit targetUnit = attacker.fightGroup.targetGroup.GetRandomFightUnit;
        float x = targetUnit.myTransform.localPosition.x;
        float distance = Mathf.Abs(targetUnit.myTransform.localPosition.x - go.transform.localPosition.x);

        // Travel time grows with distance. For example, 600 units at a speed of 1200 takes 0.5
        // seconds.
        float second = distance / Define.MissileMoveSpeed;

        go.transform.DOLocalMoveX(x, second).SetEase(Ease.Linear).OnComplete(delegate ()
        {
            attacker.magicDamageRateBuff += float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
            foreach (FightUnit one in attacker.fightGroup.targetGroup.fightUnits)
            {
                if (FightRuleUtil.CheckFightUnitAlive(one))
                if ((Util.Distance(go.transform.localPosition,one.myTransform.localPosition)) < float.Parse(attackActionData.effectValues[1], CultureInfo.InvariantCulture))
                {
                    FightRuleUtil.SkillAttackDamage(attacker, one);
                }
            }
            attacker.magicDamageRateBuff -= float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
            go.GetComponent<tk2dSpriteAnimator>().Play("Skill_Effect_YuLei2");
            go.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) => {
                Util.SafeDestroy(sprite.gameObject);
            };
        });
        base.DoSkillFrame();
    }
}
