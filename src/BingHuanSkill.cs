/*
 * Casts on the enemy front unit. The attacker faces that unit, spawns the start effect and stays
 * in NoActions until the effect's animation ends and fades over 0.2 s. Only then are targets
 * selected and buffs applied, and the attacker returns to SearchTargetState. The inherited frame
 * handlers only unsubscribe, so this skill deals no direct damage.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
//冰幻
public class BingHuanSkill : ActionSkill
{
    /*先选择敌方的前排作为目标，再释放技能
     * 
    */
    public override void StartAttack()
    {
        base.StartAttack();
        FightUnit target = attacker.fightGroup.targetGroup.FirstUnit;
        attacker.targetUnit = target;
        attacker.FaceToTarget();
        GameObject go = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + attackActionData.startEffect);
        go.transform.parent = attacker.myTransform.parent.parent;
        // A y rotation of 180 flips the effect for the left group.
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
        // This is set right away, while the SearchTargetState switch happens later inside the fade
        // callback, so the attacker is released only after the effect finishes.
        attacker.changeMachineState(StateType.NoActions);
    }

}
