/*
 * Drains one random enemy for the caster. The victim is stunned and locked out of fighting, moving
 * and skills, while the caster holds a looping SKILL02 pose. Each tick takes a share of the
 * victim's max HP and heals the caster by the same amount, and three effects mark the victim, the
 * caster and a beam between them. If the victim dies the buff clears itself, and BuffEnd releases
 * both units.
 */
using Spine;
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class LingHunHongXiBuff : Buff
{
    private GameObject targetEffect, myEffect, lineEffect;
    private FightUnit randomFightUnit;
    protected override void BuffStart()
    {
        randomFightUnit = targetUnit.fightGroup.targetGroup.GetRandomFightUnit;
        // With no enemy to pick, the buff clears before touching either unit, which is why BuffEnd
        // checks randomFightUnit for null.
        if (randomFightUnit == null)
        {
            ClearBuff();
            return;
        }

        targetUnit.CurrentAttackAction.EndAttack();
        targetUnit.actionState = FightUnit.ActionState.ACTION_STATE_ATTACK;
        targetUnit.changeMachineState(StateType.NoActions);
        targetUnit.skeletonAnimation.state.SetAnimation(0, Define.SKILL02, true);
        // Detaching the unit's own Spine handlers keeps its normal attack logic from reacting to
        // the looping pose; BuffEnd adds them back.
        targetUnit.skeletonAnimation.state.Event -= targetUnit.Event;
        targetUnit.skeletonAnimation.state.Complete -= targetUnit.Complete;

        randomFightUnit.changeMachineState(StateType.Yunxuan);
        randomFightUnit.UnAbleFightCount++;
        randomFightUnit.UnAbleMoveCount++;
        randomFightUnit.UnAbleUseSkillCount++;

        StartCoroutine(createBall());
    }

    protected override void BuffProcess()
    {
        if (FightRuleUtil.CheckFightUnitAlive(randomFightUnit))
        {
            // The drain is a fraction of the victim's max HP, e.g. 0.05 × 2000 = 100, dealt as
            // hurt to the victim and healed to the caster in equal measure.
            int hurt = Mathf.RoundToInt(randomFightUnit.MaxHP * effectValues[0]);
            FightRuleUtil.CheckHurt(hurt, targetUnit, randomFightUnit, true, false, false);
            FightRuleUtil.CureCaculate(hurt, targetUnit, true);
        }
        else
        {
            ClearBuff();
        }
    }

    private IEnumerator createBall()
    {
        // Waits one frame, so the effects appear only after BuffStart has returned.
        yield return null;
        targetEffect = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_LingHunHongXi");
        targetEffect.transform.parent = randomFightUnit.hurtEffectGameObject.transform;
        targetEffect.transform.eulerAngles = randomFightUnit.spineTransform.localEulerAngles;
        targetEffect.transform.localPosition = Vector3.zero;
        targetEffect.transform.parent = randomFightUnit.myTransform.parent;

        myEffect = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_LingHunHongXi3");
        myEffect.transform.parent = targetUnit.attackEffectGameObject.transform;
        myEffect.transform.eulerAngles = targetUnit.spineTransform.localEulerAngles;
        myEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
        myEffect.transform.parent = targetUnit.myTransform.parent;

        lineEffect = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_LingHunHongXi2");
        lineEffect.transform.parent = targetUnit.attackEffectGameObject.transform;
        lineEffect.transform.eulerAngles = targetUnit.spineTransform.localEulerAngles;

        lineEffect.transform.parent = targetUnit.myTransform.parent;

        // The beam is stretched by distance / 380 and mirrored with a negative x scale; a distance
        // of 760 gives an x scale of -2.
        float dis = Util.Distance(targetEffect.transform.localPosition, myEffect.transform.localPosition);
        float scale = dis / 380f;
        lineEffect.transform.localScale = new Vector3(scale * -1f, 1f, 1f);
        // The beam is centred between both ends and turned to the angle of the victim-to-caster
        // vector; a vector of (100, 100) gives atan2 = 45 degrees.
        lineEffect.transform.localPosition = (targetEffect.transform.localPosition + myEffect.transform.localPosition) / 2;
        Vector3 dir = myEffect.transform.localPosition - targetEffect.transform.localPosition;
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        lineEffect.transform.localEulerAngles = new Vector3(0f, 0f, angle);
    }

    protected override void BuffEnd()
    {
        if (randomFightUnit != null)
        {
            // Each decrement pairs with an increment in BuffStart, so the counters return to their
            // earlier values.
            randomFightUnit.UnAbleFightCount--;
            randomFightUnit.UnAbleMoveCount--;
            randomFightUnit.UnAbleUseSkillCount--;

            randomFightUnit.changeMachineState(StateType.SearchTargetState);
            targetUnit.changeMachineState(StateType.SearchTargetState);
            targetUnit.skeletonAnimation.state.Event += targetUnit.Event;
            targetUnit.skeletonAnimation.state.Complete += targetUnit.Complete;

            Destroy(targetEffect);
            Destroy(myEffect);
            Destroy(lineEffect);
        }
        
    }
}
