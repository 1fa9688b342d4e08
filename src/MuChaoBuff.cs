/*
 * Puts the unit into a self-damaging frenzy. While active it cannot be attacked, repeats SKILL01
 * every effectValues[2] seconds, and its Spine event and complete callbacks go to this buff
 * instead of the unit. Each attack event spawns a ChongLuanPet effect and costs the unit
 * effectValues[0] of its max HP, and each finished SKILL01 walks it forward by effectValues[3].
 * Once its HP ratio reaches effectValues[1] the buff clears, and BuffEnd restores the callbacks
 * and walks the unit back.
 */
using Spine;
using AnimationState = Spine.AnimationState;
using DG.Tweening;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class MuChaoBuff : Buff
{
    private Coroutine chanluanCoroutine;

    public void Event(AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.Data.name.Equals(Define.EVENT_SKILL_ATTACK))
        {
            // Random.Range with int bounds excludes the upper bound, so the prefab suffix is 1 or
            // 2.
            GameObject effect = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_chongluan" + UnityEngine.Random.Range(1, 3));
            effect.transform.parent = targetUnit.attackEffectGameObject.transform;
            effect.transform.eulerAngles = targetUnit.spineTransform.localEulerAngles;
            effect.transform.localPosition = Vector3.zero;
            effect.transform.parent = targetUnit.myTransform.parent;

            ChongLuanPet cp = effect.AddComponent<ChongLuanPet>();
            cp.fartherFightUnit = targetUnit;
            cp.callId = (int)effectValues[4];
            cp.MAXCount = (int)effectValues[5];
            cp.attackTime = effectValues[6] ;
            cp.level = buffData.level;
            // Self-damage, e.g. 0.02 × 5000 max HP = 100 per attack event.
            int hurt = Mathf.RoundToInt(targetUnit.MaxHP * effectValues[0]);
            targetUnit.FrameIncrementHp -= hurt;
            DisplayUtil.showHp(hurt, targetUnit,false,false,false);
        }
    }

    public void Complete(AnimationState state, int trackIndex, int loopCount)
    {
        TrackEntry entry = state.GetCurrent(trackIndex);
        // A missing track entry or animation yields an empty name, which never matches SKILL01.
        string animationName = (entry != null && entry.animation != null) ? entry.animation.name : string.Empty;
        if (animationName.Equals(Define.SKILL01))
        {
            targetUnit.move();
            targetUnit.myTransform.DOLocalMoveX(targetUnit.myTransform.localPosition.x + effectValues[3], 1f, false)
                .OnComplete(() =>
                {
                    targetUnit.idle();
                }).SetEase(DG.Tweening.Ease.Linear);
        }
    }

    protected override void BuffStart()
    {
        targetUnit.CannotBeAttackedStateCount++;
        targetUnit.OnUpdateFightHp += OnUpdateHp;
        targetUnit.skeletonAnimation.state.Event -= targetUnit.Event;
        targetUnit.skeletonAnimation.state.Event += Event;
        targetUnit.skeletonAnimation.state.Complete -= targetUnit.Complete;
        targetUnit.skeletonAnimation.state.Complete += Complete;
        // The loop never stops by itself; BuffEnd stops it on FightManager.
        chanluanCoroutine = Singleton<FightManager>.GetInstance().StartCoroutine(chanluan());
    }

    protected override void BuffEnd()
    {
        if (chanluanCoroutine != null)
        {
            Singleton<FightManager>.GetInstance().StopCoroutine(chanluanCoroutine);
            chanluanCoroutine = null;
        }
        targetUnit.OnUpdateFightHp -= OnUpdateHp;
        targetUnit.skeletonAnimation.state.Event += targetUnit.Event;
        targetUnit.skeletonAnimation.state.Event -= Event;
        targetUnit.skeletonAnimation.state.Complete += targetUnit.Complete;
        targetUnit.skeletonAnimation.state.Complete -= Complete;
        // Turns the unit around and walks it back four strides of effectValues[3] over 3 seconds;
        // at 50 per stride that is 200.
        targetUnit.spineTransform.localEulerAngles = new Vector3(0f, 180f, 0f);
        targetUnit.move();
        targetUnit.myTransform.DOLocalMoveX(targetUnit.myTransform.localPosition.x - 4f * effectValues[3], 3f, false)
            .OnComplete(() =>
            {
                // The unit stays unattackable until the return walk finishes, not merely until
                // BuffEnd runs.
                targetUnit.CannotBeAttackedStateCount--;
                targetUnit.idle();
                targetUnit.changeMachineState(StateType.SearchTargetState);
            }).SetEase(DG.Tweening.Ease.Linear);
    }

    private void OnUpdateHp(params object[] objs)
    {
        // The 1f factor forces float division; 300 of 1000 HP gives 0.3.
        if (targetUnit.currentHp * 1f / targetUnit.MaxHP <= effectValues[1])
        {
            doSomeThing();
        }
    }

    private void doSomeThing()
    {
        ClearBuff();
    }

    private IEnumerator chanluan()
    {
        while(true)
        {
            targetUnit.attack(Define.SKILL01,false);
            yield return new WaitForSeconds(effectValues[2]);
        }
    }
}
