/*
 * Shows the god intro with game time nearly frozen, then drops a meteorite onto the enemies. After
 * the intro animation completes, alpha is tweened to 1 and then to 0, time scale returns to 1, and
 * the meteorite flies to its impact point. Set_explosion then shakes the screen, flashes a white
 * light and plays an explosion animation that clears the god background when done. It also buffs
 * and damages every enemy.
 */
using DG.Tweening;
using Spine;
using UnityEngine;

public class God_Skill_2 : IAttack {

    public override void StartAttack() {
        Time.timeScale = 0.00001f;
        GameObject show = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Game/God_Show/god_show_2");
        show.transform.localPosition = Common.set_v3(115, -40, 0);
        SkeletonAnimation ani = show.GetComponent<SkeletonAnimation>();
        ani.state.Complete += delegate (Spine.AnimationState state, int trackIndex, int loopCount) {
            // At time scale 0.00001 this 0.000003 s tween takes about 0.3 s of real time and acts
            // as a pause before the 0.1 s fade-out.
            DOTween.To(() => ani.skeleton.a, x => ani.skeleton.a = x, 1, 0.000003f).OnComplete(() => {
                DOTween.To(() => ani.skeleton.a, x => ani.skeleton.a = x, 0, 0.000001f).OnComplete(() => {
                    Time.timeScale = 1f;
                    Util.SafeDestroy(show, 0f);
                    Audio_manager.Ins().play_se(Base_Data.god[1].effect_SE[0], 1);
                    GameObject meteorite = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Game/God/meteorite");
                    meteorite.transform.SetParent(Define.UI_Root_mngr.battle_mngr.combat_mngr.transform);
                    var localPos = Common.set_v3(-300, 900, 750) - meteorite.transform.parent.position;
                    meteorite.transform.localPosition = localPos;
                    // The meteorite flies linearly from (-300, 900) to (150, 0) at depth 750 in
                    // 0.45 s, with both points offset by the parent's world position.
                    meteorite.transform.DOLocalMove(Common.set_v3(150, 0, 750) - meteorite.transform.parent.position, 0.45f).OnComplete(() => {
                        // The explosion reads the meteorite's local position, so it is called
                        // before the meteorite is destroyed.
                        Set_explosion(meteorite.transform);
                        Util.SafeDestroy(meteorite, 0f);
                    }).SetEase(Ease.Linear);
                });
            });
        };
    }
    void Set_explosion(Transform trans) {
        Define.UI_Root_mngr.battle_mngr.shake_screen(2, 40);

        GameObject light = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Game/white_light");
        light.transform.SetParent(Define.UI_Root_mngr.battle_mngr.combat_mngr.transform);
        // The light uses the same local position as the impact, shifted by -700 on z.
        light.transform.localPosition = trans.localPosition + Common.set_v3(0, 0, -700);
        light.GetComponent<tk2dSprite>().DOFade(0, 1).OnComplete(() => {
            Util.SafeDestroy(light, 0f);
        });

        GameObject effect = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Game/God/meteorite_effect");
        effect.transform.SetParent(Define.UI_Root_mngr.battle_mngr.combat_mngr.transform);
        effect.transform.localPosition = trans.localPosition;
        effect.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = delegate (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
            Util.SafeDestroy(effect, 0f);
            Define.UI_Root_mngr.battle_mngr.combat_mngr.god_bg_disappear();
        };
        foreach (FightUnit fightUnit in Singleton<FightManager>.GetInstance().enemyGroup.fightUnits) {
            for (int i = 0; i < attackActionData.buffIds.Length; i++) {
                // Zero ids are skipped; every other id is applied at the skill's level, with its
                // head effect.
                if (attackActionData.buffIds[i] != 0) {
                    BuffData buffData = Singleton<ResourcesManager>.GetInstance().buffDatas[attackActionData.buffIds[i]][attackActionData.level];
                    Util.AddBuffEffects(attackActionData.targetEffect, fightUnit.headEffectGameObject.transform);
                    Singleton<BuffManager>.GetInstance().AddNewBuff(fightUnit, null, buffData);
                }
            }
            // Damage comes from the first effect value and is subtracted from the unit's pending
            // HP change, so "120" takes 120 off.
            int num = int.Parse(attackActionData.effectValues[0]);
            fightUnit.FrameIncrementHp -= num;
            DisplayUtil.showHp(num, fightUnit, false, false, true);
        }
    }
}
