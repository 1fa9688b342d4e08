/*
 * Runs a god skill that launches a piglet across the battlefield. After the intro animation plays
 * under nearly stopped time, add_piglet spawns the piglet. It attaches a Piglet_Missile carrying
 * the skill's first effect value as damage and its first buff at the skill's level, then slides
 * the piglet right. The missile component does the hitting while the piglet moves.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Core.Enums;
using Spine;
/**
 * 人类的本质
 **/
public class God_Skill_9 : IAttack
{

		public God_Skill_9 ()
		{

		}

		public override void StartAttack ()
		{
				Time.timeScale = 0.00001f;
				GameObject show = Singleton<ResourcesManager>.GetInstance ().CreatePrefab ("Prefabs/Game/God_Show/god_show_9") as GameObject;
				show.transform.localPosition = Common.set_v3 (40, -40, 0);
				SkeletonAnimation ani = show.GetComponent<SkeletonAnimation> ();
				ani.state.Complete += delegate(Spine.AnimationState state, int trackIndex, int loopCount) {
						DOTween.To (() => ani.skeleton.a, x => ani.skeleton.a = x, 0, 0.000001f).OnComplete (delegate {
								Time.timeScale = 1;
								Util.SafeDestroy (show, 0);
								add_piglet ();
						});
				};
		}

		private void add_piglet ()
		//生成小猪
		{
				Define.UI_Root_mngr.battle_mngr.shake_screen (5, 10);
				Audio_manager.Ins ().play_se (Base_Data.god [9].effect_SE [0], 1);
				GameObject go = Singleton<ResourcesManager>.GetInstance ().CreatePrefab ("Prefabs/Game/God/piglet") as GameObject;
				go.transform.SetParent (Define.UI_Root_mngr.battle_mngr.combat_mngr.transform);
				Vector3 tmp_v3 = Common.set_v3 (-500, 20, 500) - go.transform.parent.position;
				go.transform.localPosition = tmp_v3;
				Piglet_Missile piglet = go.AddComponent<Piglet_Missile> ();
				// int.Parse throws unless effectValues[0] holds an integer string.
				piglet.damage = int.Parse (attackActionData.effectValues [0]);
				// Only buffIds[0] is used here, whereas the other skills loop over all ids.
				piglet.buffData = Singleton<ResourcesManager>.GetInstance ().buffDatas [attackActionData.buffIds [0]] [attackActionData.level];
				// Moves the piglet 1500 units in 2 s; linear easing keeps the speed at 750 units
				// per second. At the end the piglet is destroyed and the background removed.
				piglet.transform.DOLocalMoveX (piglet.transform.localPosition.x + 1500, 2).SetEase (Ease.Linear).OnComplete (delegate {
						Util.SafeDestroy (go, 0);
						Define.UI_Root_mngr.battle_mngr.combat_mngr.god_bg_disappear ();
				});
		}
}
