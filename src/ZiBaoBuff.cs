/*
 * Self-destruct buff. BuffStart makes the unit patrol 600 units left and back forever in a tween
 * sequence tagged 123, stops its normal actions and swaps its kill handler for OnDeath. Each
 * process tick shows the remaining seconds above its head. When the buff ends or the unit dies,
 * zibao stops the patrol, makes the unit untargetable and plays SKILL02. That animation's attack
 * event then runs the explosion damage and effect.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 自身来回移动，持续结束或死亡时自爆，对范围内的敌方单位造成伤害
/// </summary>
public class ZiBaoBuff : Buff {
    private bool isZibao = false;
    void showNum()
    {
        // The remaining time is rounded for display; for example, 3.6 shows as 4.
        DisplayUtil.showNum((Mathf.RoundToInt(remainTime) + string.Empty), targetUnit.headEffectGameObject.transform);
    }

    protected override void BuffStart()
    {
        targetUnit.move();

        // Both tweens capture the start x now, so t1 goes 600 left and t2 returns to the original
        // x; each completion flips the facing.
        Tweener t1 = targetUnit.myTransform.DOLocalMoveX(targetUnit.myTransform.localPosition.x - 600f, 6f).OnComplete(() => {
            targetUnit.myTransform.localEulerAngles = new Vector3(0, 0, 0);
        }).SetEase(Ease.Linear);

        Tweener t2 = targetUnit.myTransform.DOLocalMoveX(targetUnit.myTransform.localPosition.x, 6f).OnComplete(() => {
            targetUnit.myTransform.localEulerAngles = new Vector3(0, 180, 0);
        }).SetEase(Ease.Linear);

        Sequence seq = DOTween.Sequence();
        seq.Append(t1);
        seq.Append(t2);
        seq.PlayForward();
        // SetLoops(-1) repeats the sequence until zibao kills id 123.
        seq.SetLoops(-1).SetId(123);
        
        targetUnit.changeMachineState(StateType.NoActions);
        // With BeKilled removed, death runs OnDeath instead, which explodes first;
        // skillFrameHandler adds BeKilled back.
        targetUnit.OnBeKilled -= targetUnit.BeKilled;
        targetUnit.OnBeKilled += OnDeath;
        targetUnit.skeletonAnimation.state.Event += MyEvent;
    }

    public void MyEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        // Only the attack event triggers; damage is applied before the explosion visual is
        // spawned.
        if (e.Data.name.Equals(Define.EVENT_SKILL_ATTACK))
        {
            skillFrameHandler();
            effectFrameHandler();
        }
    }

    public void skillFrameHandler()
    {
        if (targetUnit.currentHp > 0)
        {
            targetUnit.OnBeKilled += targetUnit.BeKilled;
            // Subtracting MaxHP drives current HP to zero or below.
            targetUnit.currentHp -= targetUnit.MaxHP;
        }
        else
        {
            targetUnit.BeKilled();
        }
        foreach (FightUnit fightUnit in targetUnit.fightGroup.targetGroup.fightUnits)
        {
            // Example: with effectValues[0] = 0.2, an enemy with MaxHP 1000 inside effectValues[1]
            // distance takes 200.
            if (FightRuleUtil.CheckFightUnitAlive(fightUnit) && Util.Distance(targetUnit.myTransform.localPosition, fightUnit.myTransform.localPosition) <= effectValues[1])
            {
                int hurt = Mathf.RoundToInt(fightUnit.MaxHP * effectValues[0]);
                FightRuleUtil.CheckHurt(hurt, targetUnit, fightUnit);
            }
        }
        // Balances the increment made in zibao.
        targetUnit.CannotBeAttackedStateCount--;
    }

    public void effectFrameHandler()
    {
        GameObject go = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_MiNiZiBao");
        go.transform.parent = targetUnit.myTransform;
        go.transform.localPosition = new Vector3(0, 0, go.transform.eulerAngles.y > 0 ? 1 : -1);
        go.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = (sprite, clip) => {
            Util.SafeDestroy(sprite.gameObject);
        };
        // Unity keeps world position on reparenting, so the explosion stays where the unit was
        // instead of following it.
        go.transform.parent = targetUnit.myTransform.parent;
    }
    protected override void BuffProcess()
    {
        if(!isZibao)
            showNum();
    }

    protected override void BuffEnd()
    {
        zibao();
    }

    private void OnDeath(params object[] objs)
    {
        targetUnit.OnBeKilled -= OnDeath;
        // The timer values are enlarged here; isZibao makes the later BuffEnd call to zibao do
        // nothing.
        totalLastTime += 10000;
        remainTime = 100000;
        zibao();
    }

    private void zibao()
    {
        // This guard ensures death and buff end cannot each trigger an explosion.
        if (isZibao)
            return;
        DOTween.Kill(123);
        isZibao = true;
        targetUnit.CannotBeAttackedStateCount++;
        targetUnit.changeMachineState(StateType.NoActions);
        targetUnit.attack(Define.SKILL02);
    }
}
