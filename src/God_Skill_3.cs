/*
 * Shows the god intro with game time nearly frozen, then fires three ice bolts at the enemies.
 * add_ice_bolt launches the bolts 0.1 s apart, and each bolt flies to its impact point and calls
 * ice_splash. ice_splash damages every enemy and plays a splash animation. Only the second bolt
 * applies the buffs, and only the third splash clears the god background when its animation ends.
 */
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using UnityEngine;

public class God_Skill_3 : IAttack {

    public override void StartAttack() {
        Time.timeScale = 0.00001f;
        GameObject show = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Game/God_Show/god_show_3");
        show.transform.localPosition = Common.set_v3(100, -40, 0);
        SkeletonAnimation ani = show.GetComponent<SkeletonAnimation>();
        ani.state.Complete += delegate (Spine.AnimationState state, int trackIndex, int loopCount) {
            DOTween.To(() => ani.skeleton.a, x => ani.skeleton.a = x, 1, 0.000003f).OnComplete(() => {
                DOTween.To(() => ani.skeleton.a, x => ani.skeleton.a = x, 0, 0.000001f).OnComplete(() => {
            Time.timeScale = 1f;
                    Util.SafeDestroy(show, 0f);
                    add_ice_bolt();
                });
            });
        };

    }
    /// <summary>
    /// Within this class it only serves as a tween target, so DOTween acts as a 0.1 s timer between
    /// bolts.
    /// </summary>
    public float sb;
    void add_ice_bolt() {
        create_ice_bolt(0, 0);
        DOTween.To(() => sb, x => sb = x, 1, 0.1f).OnComplete(() => {
            create_ice_bolt(1, -60);
            // sb is already 1 here, but the tween still runs its full 0.1 s, so it works as the
            // second delay.
            DOTween.To(() => sb, x => sb = x, 1, 0.1f).OnComplete(() => {
                create_ice_bolt(2, 75);
            });
        });
    }
    /// <summary>
    /// index picks the splash behaviour (1 applies buffs, 2 clears the background), and offset
    /// shifts the bolt sideways: offset -60 flies from x -410 to x 65 in 0.3 s.
    /// </summary>
    void create_ice_bolt(int index, int offset) {
        Audio_manager.Ins().play_se(Base_Data.god[2].effect_SE[0], 1);
        GameObject ice_bolt = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Game/God/ice_bolt");
        ice_bolt.transform.SetParent(Define.UI_Root_mngr.battle_mngr.combat_mngr.transform);
        var localPos = Common.set_v3(-350 + offset, 900, 750) - ice_bolt.transform.parent.position;
        ice_bolt.transform.localPosition = localPos;
        ice_bolt.transform.DOLocalMove(Common.set_v3(125 + offset, 0, 750) - ice_bolt.transform.parent.position, 0.3f).OnComplete(() => {
            ice_splash(index, ice_bolt.transform);
            Util.SafeDestroy(ice_bolt, 0f);
        }).SetEase(Ease.Linear);
    }

    //冰冻溅射
    void ice_splash(int index, Transform trans) {
        Define.UI_Root_mngr.battle_mngr.shake_screen(1, 20);
        List<FightUnit> fightUnits = Singleton<FightManager>.GetInstance().enemyGroup.fightUnits;
        for (int i = 0; i < fightUnits.Count; i++) {
            // Each of the three splashes deals this damage to every enemy, so each enemy is hit
            // three times in all.
            int num = int.Parse(attackActionData.effectValues[0]);
            fightUnits[i].FrameIncrementHp -= num;
            DisplayUtil.showHp(num, fightUnits[i], false, false, true);
            if (index == 1) {
                for (int j = 0; j < attackActionData.buffIds.Length; j++) {
                    if (attackActionData.buffIds[j] != 0) {
                        BuffData buffData = Singleton<ResourcesManager>.GetInstance().buffDatas[attackActionData.buffIds[j]][attackActionData.level];
                        Util.AddBuffEffects(attackActionData.targetEffect, fightUnits[i].headEffectGameObject.transform);
                        Singleton<BuffManager>.GetInstance().AddNewBuff(fightUnits[i], null, buffData);
                    }
                }
            }
        }
        GameObject effect = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Game/God/ice_splash");
        effect.transform.SetParent(Define.UI_Root_mngr.battle_mngr.combat_mngr.transform);
        effect.transform.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, trans.localPosition.z);

        effect.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = delegate (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
            Util.SafeDestroy(effect, 0f);
            // Only the last bolt's splash ends the god background, so the background stays up
            // until that splash finishes.
            if (index == 2) {
                Define.UI_Root_mngr.battle_mngr.combat_mngr.god_bg_disappear();
            }
        };
    }
}
