/*
 * Runs a god skill in stages. StartAttack nearly stops game time while an intro Spine animation
 * plays, and its Complete handler restores time and calls add_horse. add_horse sends a horse
 * prefab across the god-skill layer. A separate 4 s tween then calls add_buff, which buffs the
 * player's group, and removes the god background.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Core.Enums;
using Spine;
/**
 * 逗比天降
 **/
public class God_Skill_7 : IAttack
{

		public float sb;

		public God_Skill_7 ()
		{

		}

		public override void StartAttack ()
		{
				// Game time stays scaled almost to zero until the fade's completion callback sets
				// it back to 1.
				Time.timeScale = 0.00001f;
				GameObject show = Singleton<ResourcesManager>.GetInstance ().CreatePrefab ("Prefabs/Game/God_Show/god_show_7") as GameObject;
				show.transform.localPosition = Common.set_v3 (30, -40, 0);
				SkeletonAnimation ani = show.GetComponent<SkeletonAnimation> ();
				ani.state.Complete += delegate(Spine.AnimationState state, int trackIndex, int loopCount) {
						// DOTween runs on scaled time by default, so with time scaled to 0.00001
						// this 0.000001 s fade takes about 0.1 s of real time.
						DOTween.To (() => ani.skeleton.a, x => ani.skeleton.a = x, 0, 0.000001f).OnComplete (delegate {
								Time.timeScale = 1;
								Util.SafeDestroy (show, 0);
								add_horse ();
						});
				};
    }

    private void add_horse ()
    //生成逗比
    {
				Audio_manager.Ins ().play_se (Base_Data.god [7].effect_SE [0], 1);
    		GameObject horse = Singleton<ResourcesManager>.GetInstance ().CreatePrefab ("Prefabs/Game/God/horse") as GameObject;
    		horse.transform.SetParent (Define.UI_Root_mngr.battle_mngr.god_skill_trans);
    		horse.transform.localPosition = Common.set_v3 (-400, 400, 100);
				// The tween on sb works only as a 4 s timer. The buffs land halfway through the
				// horse's 8 s crossing, independent of where the horse is.
				DOTween.To (() => sb, x => sb = x, 1, 4 ).OnComplete(delegate {  
						add_buff ();
						Define.UI_Root_mngr.battle_mngr.combat_mngr.god_bg_disappear ();
				});
				horse.transform.DOLocalMoveX ( 800, 8).OnComplete (delegate
					{ 
						Util.SafeDestroy (horse, 0);
					});
    }

		private void add_buff ()
		//添加buff
		{

				// Each unit gets one buff per nonzero id in buffIds, taken at the skill's level.
				// For example, buffIds {3, 0} adds only buff 3 to every unit.
				foreach (FightUnit fightUnit in Singleton<FightManager>.GetInstance ().mineGroup.fightUnits) {
						for (int i = 0; i < attackActionData.buffIds.Length; i++) {
								if (attackActionData.buffIds [i] != 0) {
										BuffData buffData = Singleton<ResourcesManager>.GetInstance ().buffDatas [attackActionData.buffIds [i]] [attackActionData.level];
										Util.AddBuffEffects (attackActionData.targetEffect, fightUnit.headEffectGameObject.transform);
										Singleton<BuffManager>.GetInstance ().AddNewBuff (fightUnit, null, buffData);

								}
						}
				}
		}
}
