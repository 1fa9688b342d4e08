/*
 * Shows the god intro with game time nearly frozen, then summons two heroes through the combat
 * manager and clears the god background.
 */
using System;
using DG.Tweening;
using Spine;
using UnityEngine;
using UnityEngine.UI;

public class God_Skill_4 : IAttack {

    public override void StartAttack() {
        Time.timeScale = 0.00001f;
        GameObject show = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Game/God_Show/god_show_4");
        show.transform.localPosition = Common.set_v3(60, -40, 0);
        SkeletonAnimation ani = show.GetComponent<SkeletonAnimation>();
        ani.state.Complete += delegate (Spine.AnimationState state, int trackIndex, int loopCount) {
            DOTween.To(() => ani.skeleton.a, x => ani.skeleton.a = x, 0, 0.000001f).OnComplete(() => {
                Time.timeScale = 1f;
                add_random_hero();
                Util.SafeDestroy(show, 0f);
            });
        };
    }
    void add_random_hero() {
        for (int i = 0; i < 2; i++) {
            // Each hero id is drawn from any entry of effectValues, since Range's upper bound is
            // exclusive for ints, so both summons may be the same hero.
            int heroId = int.Parse(attackActionData.effectValues[UnityEngine.Random.Range(0, attackActionData.effectValues.Length)]);

            Hero hero = new Hero(heroId, attackActionData.level);
            for (int j = 0; j < 3; j++) {
                // Only the first three skill levels are set, from the creature table's defaults at
                // the skill's level.
                hero.skill_level[j] = Base_Data.creature[heroId].level_data[attackActionData.level].default_skill_level[j];
            }
            Define.UI_Root_mngr.battle_mngr.combat_mngr.add_god_slave_hero(hero);
        }

        Define.UI_Root_mngr.battle_mngr.combat_mngr.god_bg_disappear();
    }
}
