/*
 * Makes every unit in mineGroup invincible while a shield effect is shown. The invincibility
 * counter is raised before the intro plays and lowered in Remove_Shield. Remove_Shield runs after
 * the shield fades in over 2 s and then pulses for the buff's lastTime.
 */
using DG.Tweening;
using Spine;
using UnityEngine;

public class God_Skill_6 : IAttack {

    public override void StartAttack() {
        foreach (var key in Singleton<FightManager>.GetInstance().mineGroup.fightUnits) {
            // This is a counter, not a flag, so other invincibility sources can overlap; each
            // increment here is matched by one decrement in Remove_Shield.
            key.InvincibleStateCount++;
        }
        Time.timeScale = 0.00001f;
        GameObject show = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Game/God_Show/god_show_6");
        show.transform.localPosition = Common.set_v3(115, -40, 0);
        SkeletonAnimation ani = show.GetComponent<SkeletonAnimation>();
        ani.state.Complete += delegate (Spine.AnimationState state, int trackIndex, int loopCount) {
            DOTween.To(() => ani.skeleton.a, x => ani.skeleton.a = x, 0, 0.000001f).OnComplete(() => {
                Time.timeScale = 1f;
                Util.SafeDestroy(show, 0f);
                Audio_manager.Ins().play_se(Base_Data.god[6].effect_SE[0], 1);
                GameObject shield = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Game/God/shield");
                shield.transform.SetParent(Define.UI_Root_mngr.battle_mngr.god_skill_trans);
                shield.transform.localPosition = Common.set_v3(-200, 390, 300);
                tk2dSprite sp = shield.GetComponent<tk2dSprite>();
                // The shield starts fully transparent so the 2 s fade-in runs from alpha 0 to 1.
                sp.color = Common.set_color(1, 1, 1, 0);
                sp.DOFade(1, 2).OnComplete(() => {
                    Define.UI_Root_mngr.battle_mngr.combat_mngr.god_bg_disappear();
                    var buffData = Singleton<ResourcesManager>.GetInstance().buffDatas[attackActionData.buffIds[0]][attackActionData.level];
                    // Each yoyo half lasts 0.25 s, so four loops make one buff second: a lastTime
                    // of 3 gives 12 loops, or 3 s.
                    var a = Mathf.RoundToInt(buffData.lastTime * 4);
                    sp.DOFade(0.7f, .25f).SetLoops(a, LoopType.Yoyo).OnComplete(() => {
                        Remove_Shield(shield);
                    });
                });
            });
        };


    }
    void Remove_Shield(GameObject shield) {
        Audio_manager.Ins().play_se(Base_Data.god[6].effect_SE[1], 1);
        foreach (var key in Singleton<FightManager>.GetInstance().mineGroup.fightUnits) {
            // Undoes the increment made in StartAttack for each unit currently in the group.
            key.InvincibleStateCount--;
        }
        var tween = shield.GetComponent<tk2dSpriteAnimator>();
        tween.Play("god_6_disapear");
        // Assignment replaces any earlier completion handler on this animator; the shield is
        // destroyed after the disappear clip ends.
        tween.AnimationCompleted = delegate (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
            Util.SafeDestroy(shield, 0f);
        };
    }
}
