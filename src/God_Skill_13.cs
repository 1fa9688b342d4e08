/*
 * Plays a god-skill intro with game time nearly frozen, then restores normal time and runs the
 * skill's effects. When the intro's Spine animation completes, its alpha is tweened out, time
 * scale goes back to 1, the intro is destroyed and add_grave starts. add_grave spawns a grave that
 * later fades and clears the god background. It also calls add_claws at once, which buffs every
 * enemy and spawns ten randomly placed claws that bob and fade.
 */
using System;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using Spine;
using UnityEngine;
using UnityEngine.UI;

public class God_Skill_13 : IAttack {

    public override void StartAttack() {
        // DOTween runs on scaled time here, so at this scale the 0.000001 s fade below lasts about
        // 0.000001 / 0.00001 = 0.1 s of real time.
        Time.timeScale = 0.00001f;

        GameObject show = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Game/God_Show/god_show_13");
        show.transform.localPosition = Common.set_v3(145, -40, 0);
        SkeletonAnimation ani = show.GetComponent<SkeletonAnimation>();
        ani.state.Complete += delegate (Spine.AnimationState state, int trackIndex, int loopCount) {
            DOTween.To(() => ani.skeleton.a, x => ani.skeleton.a = x, 0, 0.000001f).OnComplete(() => {
                // Time must be back to 1 before the grave and claw tweens start, or their
                // durations would stretch by the same factor of 100000.
                Time.timeScale = 1f;
                Util.SafeDestroy(show, 0f);
                add_grave();
            });
        };

    }
    //墓碑出现
    void add_grave() {
        Audio_manager.Ins().play_se(Base_Data.god[13].effect_SE[0], 1) ;
        Define.UI_Root_mngr.battle_mngr.shake_screen(1f, 10);
        GameObject grave = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Game/God/grave");
        grave.transform.SetParent(Define.UI_Root_mngr.battle_mngr.combat_mngr.transform);
        // Subtracting the parent's world position turns the fixed point (60, 20, 750) into an
        // offset from the combat container.
        var localPos = Common.set_v3(60, 20, 750) - grave.transform.parent.position;
        grave.transform.localPosition = localPos;
        SkeletonAnimation grave_ani = grave.GetComponent<SkeletonAnimation>();
        grave_ani.state.Complete += delegate (Spine.AnimationState state, int trackIndex, int loopCount) {
            DOTween.To(() => grave_ani.skeleton.a, x => grave_ani.skeleton.a = x, 0, 2).OnComplete(() => {
            Define.UI_Root_mngr.battle_mngr.combat_mngr.god_bg_disappear();
                Util.SafeDestroy(grave, 0f);
            });
        };
        // Claws start right away, not after the grave animation ends, so both play together.
        add_claws();
    }
    //利爪出现
    void add_claws() {
        // Only the first buff id is used, at the skill's level, and the same buff goes on every
        // enemy.
        BuffData buffData = Singleton<ResourcesManager>.GetInstance().buffDatas[attackActionData.buffIds[0]][attackActionData.level];
        foreach (var item in Singleton<FightManager>.GetInstance().enemyGroup.fightUnits) {
            Util.AddBuffEffects(attackActionData.targetEffect, item.headEffectGameObject.transform);
            Singleton<BuffManager>.GetInstance().AddNewBuff(item, null, buffData);
        }
        for (int i = 0; i < 10; i++) {
            GameObject claw = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Game/God/claw_" + UnityEngine.Random.Range(1, 4));
            claw.transform.SetParent(Define.UI_Root_mngr.battle_mngr.combat_mngr.transform);
            // Each claw picks one of two behaviours at random: the first moves down to -70 first,
            // the second is shifted 50 to the right and moves up to -15 first.
            if (UnityEngine.Random.Range(0, 2) == 0) {
                int from = UnityEngine.Random.Range(-70, -15);
                var localPos2 = Common.set_v3(i * 40 + UnityEngine.Random.Range(-15, 15), from, 500) - claw.transform.parent.position;
                claw.transform.localPosition = localPos2;
                // Travel runs at 110 units per second, so from = -40 takes 30 / 110 ≈ 0.27 s. The
                // claw then yoyos between -70 and -15 in 0.5 s halves, 4 to 6 times, and fades
                // over 1 s.
                claw.transform.DOLocalMoveY(-70, (from - (-70)) / 110.0f).SetEase(Ease.Linear).OnComplete(() => {
                    claw.transform.DOLocalMoveY(-15, 0.5f).SetEase(Ease.Linear).SetLoops(UnityEngine.Random.Range(4, 7), LoopType.Yoyo).OnComplete(() => {
                        claw.GetComponent<tk2dSprite>().DOFade(0, 1).OnComplete(() => {
                            Util.SafeDestroy(claw, 0f);
                        });
                    });
                });
            } else {
                int from = UnityEngine.Random.Range(-70, -15);
                var localPos3 = Common.set_v3(i * 40 + 50 + UnityEngine.Random.Range(-15, 15), from, 500) - claw.transform.parent.position;
                claw.transform.localPosition = localPos3;

                claw.transform.DOLocalMoveY(-15, (-15 - from) / 110.0f).SetEase(Ease.Linear).OnComplete(() => {
                    claw.transform.DOLocalMoveY(-70, 0.5f).SetEase(Ease.Linear).SetLoops(UnityEngine.Random.Range(4, 7), LoopType.Yoyo).OnComplete(() => {
                        claw.GetComponent<tk2dSprite>().DOFade(0, 1).OnComplete(() => {
                            Util.SafeDestroy(claw, 0f);
                        });
                    });
                });
            }
        }
    }
}
