/*
 * Shows the god intro with game time nearly frozen, then plays an axe Spine animation. Damage is
 * tied to the animation's "baozha" event rather than to its end. Once the animation completes, the
 * axe fades out over 1 s, is destroyed and clears the god background.
 */
using System;
using DG.Tweening;
using Spine;
using UnityEngine;

public class God_Skill_5 : IAttack {

    public override void StartAttack() {
        Time.timeScale = 0.00001f;
        GameObject show = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Game/God_Show/god_show_5");
        show.transform.localPosition = Common.set_v3(115, -40, 0);
        SkeletonAnimation ani = show.GetComponent<SkeletonAnimation>();
        ani.state.Complete += delegate (Spine.AnimationState state, int trackIndex, int loopCount) {
            DOTween.To(() => ani.skeleton.a, x => ani.skeleton.a = x, 0, 0.000001f).OnComplete(() => {
                Time.timeScale = 1f;
                Util.SafeDestroy(show, 0f);
                add_axe();
            });
        };
    }
    void add_axe() {
        GameObject axe = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Game/God/axe");
        axe.transform.SetParent(Define.UI_Root_mngr.battle_mngr.combat_mngr.transform);
        // The fixed point (100, 20, 750) is expressed relative to the combat container's world
        // position.
        var localPos = Common.set_v3(100, 20, 750) - axe.transform.parent.position;
        axe.transform.localPosition = localPos;
        SkeletonAnimation ani = axe.GetComponent<SkeletonAnimation>();
        // Event receives every Spine event from the axe; only the one named "baozha" triggers a
        // hit.
        ani.state.Event += Event;
        ani.state.Complete += delegate (Spine.AnimationState state, int trackIndex, int loopCount) {
            DOTween.To(() => ani.skeleton.a, x => ani.skeleton.a = x, 0, 1).OnComplete(() => {
                Util.SafeDestroy(axe, 0f);
                Define.UI_Root_mngr.battle_mngr.combat_mngr.god_bg_disappear();
            });
        };
    }
    public void Event(Spine.AnimationState state, int trackIndex, Spine.Event e) {
        if (e.Data.name.Equals("baozha")) {
            axe_hit();

        }
    }

    void axe_hit() {
        Audio_manager.Ins().play_se(Base_Data.god[5].effect_SE[0], 1);
        Define.UI_Root_mngr.battle_mngr.shake_screen(1, 30);
        // Each time the event fires, every enemy loses the first effect value from its pending HP
        // change and shows the number.
        foreach (FightUnit fightUnit in Singleton<FightManager>.GetInstance().enemyGroup.fightUnits) {
            int num = int.Parse(attackActionData.effectValues[0]);
            fightUnit.FrameIncrementHp -= num;
            DisplayUtil.showHp(num, fightUnit, false, false, true);
        }


    }
}
