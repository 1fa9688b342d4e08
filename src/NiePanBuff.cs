/*
 * Gives the unit a rebirth cycle in place of normal death. A lethal blow makes BeforeBeKilled turn
 * the unit into an egg that can take a fixed number of hits. The "niepan" animation's effect event
 * spawns the egg effect; when that effect finishes, the unit is hidden, receives the buff
 * effectValues[4] and has fuhuo scheduled. fuhuo revives it, and eggCount lowers both the egg's
 * hits and the revived HP with each cycle.
 */
using Spine;
using AnimationState = Spine.AnimationState;
using UnityEngine;

public class NiePanBuff : Buff
{
    private int maxAttackCount;
    private int attackCount;
    private int subCount;
    private float maxHpPercent;
    private bool isEgg;
    private int eggCount;
    private float fuhuoTime;
    private int buffId;
    private GameObject eggGo;

    protected override void BuffStart()
    {
        // Detaching the unit's own death handlers lets this buff decide what a lethal blow does;
        // BuffEnd and the egg-break path restore them.
        targetUnit.OnBeforeBeKilled -= targetUnit.BeforeBeKilled;
        targetUnit.OnBeforeBeKilled += BeforeBeKilled;
        targetUnit.OnBeKilled -= targetUnit.BeKilled;
        targetUnit.skeletonAnimation.state.Event += Event;

        maxAttackCount = (int)effectValues[0];
        subCount = (int)effectValues[1];
        maxHpPercent = effectValues[2];
        fuhuoTime = effectValues[3];
        buffId = (int)effectValues[4];
    }

    protected override void BuffEnd()
    {
        targetUnit.OnBeHurtList.Remove(OnHurtOne);
        targetUnit.OnBeforeBeKilled -= BeforeBeKilled;
        // Removing before adding leaves exactly one subscription, whether or not the handler was
        // attached.
        targetUnit.OnBeforeBeKilled -= targetUnit.BeforeBeKilled;
        targetUnit.OnBeforeBeKilled += targetUnit.BeforeBeKilled;
        targetUnit.OnBeKilled -= targetUnit.BeKilled;
        targetUnit.OnBeKilled += targetUnit.BeKilled;
        targetUnit.skeletonAnimation.state.Complete -= targetUnit.Complete;
        targetUnit.skeletonAnimation.state.Complete += targetUnit.Complete;
        targetUnit.skeletonAnimation.state.Event -= Event;
    }

    public bool BeforeBeKilled(params object[] objs)
    {
        if (isEgg)
        {
            Debug.Log("si le ");
            targetUnit.ClearDebuffs();
            targetUnit.OnBeKilled -= targetUnit.BeKilled;
            targetUnit.OnBeKilled += targetUnit.BeKilled;
            targetUnit.OnBeforeBeKilled -= BeforeBeKilled;
            targetUnit.OnBeforeBeKilled -= targetUnit.BeforeBeKilled;
            targetUnit.OnBeforeBeKilled += targetUnit.BeforeBeKilled;
            Destroy(eggGo);
            targetUnit.ClearBuff(buffId, buffData.level);
            targetUnit.skeletonAnimation.skeleton.a = 1f;
            return true;
        }

        Audio_manager.Ins().play_se("Phoenix_sk04", 0.2f);

        string roleName;
        roleName = sourceUnit.fightUnitAttribute.role_name;
        Define.UI_Root_mngr.show_battle_info(roleName, "show_text_skill_87", sourceUnit.fightGroup == Singleton<FightManager>.GetInstance().mineGroup);
        // Outside the egg state, the current attack ends and the unit becomes an untargetable egg
        // until the egg effect finishes.
        targetUnit.CurrentAttackAction.EndAttack();
        targetUnit.skeletonAnimation.state.Complete -= targetUnit.Complete;

        targetUnit.changeMachineState(StateType.Egg);
        targetUnit.CannotBeAttackedStateCount++;
        targetUnit.ClearDebuffs();
        targetUnit.skeletonAnimation.state.SetAnimation(0, "niepan", false);
        isEgg = true;
        targetUnit.OnBeHurtList.Add(OnHurtOne);
        // Egg hits shrink each cycle. With effectValues[0] of 10 and [1] of 3, the first egg takes
        // 10 hits, the second 7 and the third 4; eggCount rises only after this line.
        attackCount = maxAttackCount - eggCount * subCount;
        // The egg's HP and its temporary max HP both equal the hit count.
        targetUnit.tempMaxHp = attackCount;
        targetUnit.FrameIncrementHp = 0;
        targetUnit.currentHp = attackCount;
        ++eggCount;
        return false;
    }

    private void fuhuo()
    {
        Audio_manager.Ins().play_se("Phoenix_sk04", 0.2f);
        Destroy(eggGo);
        isEgg = false;
        targetUnit.CannotBeAttackedStateCount++;
        targetUnit.ClearDebuffs();
        targetUnit.skeletonAnimation.skeleton.a = 1f;
        targetUnit.OnBeHurtList.Remove(OnHurtOne);
        targetUnit.tempMaxHp = 0;
        // Revived HP shrinks geometrically: with maxHpPercent 0.5 and 1000 max HP, the first
        // revival gives 500 and the second 250, truncated by the int cast.
        targetUnit.currentHp = (int)(targetUnit.MaxHP * Mathf.Pow(maxHpPercent, eggCount));
        targetUnit.ClearBuff(buffId, buffData.level);
        // Subscribed again so the next "niepan" play can spawn a new egg, because Event
        // unsubscribes itself.
        targetUnit.skeletonAnimation.state.Event += Event;
        targetUnit.skeletonAnimation.state.Complete += targetUnit.Complete;
        targetUnit.skeletonAnimation.state.SetAnimation(0, "niepan2", false);
        GameObject effectgo = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_Niepan2");
        effectgo.transform.parent = targetUnit.myTransform;
        effectgo.transform.eulerAngles = targetUnit.spineTransform.localEulerAngles;
        effectgo.transform.localPosition = new Vector3(0f, 0f, -1f);
        // The untargetable count raised above is lowered again, along with the return to target
        // search, only when the effect carries an animator.
        if (effectgo.GetComponentInChildren<tk2dSpriteAnimator>() != null)
        {
            targetUnit.CannotBeAttackedStateCount--;
            targetUnit.changeMachineState(StateType.SearchTargetState);
            effectgo.GetComponentInChildren<tk2dSpriteAnimator>().AnimationCompleted = delegate (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
                Util.SafeDestroy(sprite.gameObject, 0f);
            };
        }
    }

    private int OnHurtOne(params object[] objs)
    {
        // Each call counts one hit, whatever its arguments. At zero the default death handlers are
        // restored, so the next lethal blow reaches them as well as this buff.
        --attackCount;
        if (attackCount <= 0)
        {
            targetUnit.OnBeforeBeKilled -= targetUnit.BeforeBeKilled;
            targetUnit.OnBeforeBeKilled += targetUnit.BeforeBeKilled;
            targetUnit.OnBeKilled -= targetUnit.BeKilled;
            targetUnit.OnBeKilled += targetUnit.BeKilled;
        }
        return 1;
    }

    public void Event(AnimationState state, int trackIndex, Spine.Event e)
    {
        if(state.GetCurrent(trackIndex).animation.name.Equals("niepan"))
        {
            if (e.Data.name.Equals(Define.EVENT_EFFECT_SHOW))
            {
                // Unsubscribing here makes the egg spawn only once per "niepan" play.
                targetUnit.skeletonAnimation.state.Event -= Event;
                eggGo = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_Niepan1");
                eggGo.transform.parent = targetUnit.myTransform;
                eggGo.transform.eulerAngles = targetUnit.spineTransform.localEulerAngles;
                eggGo.transform.localPosition = new Vector3(0f, 0f, -1f);
                if (eggGo.GetComponentInChildren<tk2dSpriteAnimator>() != null)
                {
                    eggGo.GetComponentInChildren<tk2dSpriteAnimator>().AnimationCompleted = delegate (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
                        // When the egg animation ends, revival is scheduled after effectValues[3]
                        // seconds, the unit is hidden, buff effectValues[4] is applied at this
                        // level, and the egg becomes attackable.
                        Invoke("fuhuo", fuhuoTime);
                        targetUnit.skeletonAnimation.skeleton.a = 0f;
                        Singleton<BuffManager>.GetInstance().AddNewBuff(targetUnit, targetUnit, Singleton<ResourcesManager>.GetInstance().buffDatas[buffId][buffData.level]);
                        targetUnit.CannotBeAttackedStateCount--;
                    };
                }
            }
        }
    }
}
