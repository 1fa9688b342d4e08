/*
 * Runs a god skill that poisons the enemy group. StartAttack nearly stops game time for an intro
 * Spine animation; when it completes, time is restored and a green skeleton is spawned under the
 * combat manager. That skeleton's "baozha" Spine event calls add_posion_fog. add_posion_fog buffs
 * every enemy and plays a fog sprite animation, and the end of that animation removes the god
 * background. add_green_skeleton stores skeleton_trans and add_posion_fog reads it, so the fog
 * depends on the skeleton being created first.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Core.Enums;
using Spine;
/**
 * 大力水手
 **/
public class God_Skill_8 : IAttack
{

		/// <summary>
		/// Set in add_green_skeleton; add_posion_fog uses its parent's position to place the fog.
		/// </summary>
		Transform skeleton_trans;


		public God_Skill_8 ()
		{

		}

		public override void StartAttack ()
		{
				// Time stays almost frozen until the intro fade completes and sets the time scale
				// back to 1.
				Time.timeScale = 0.00001f;
				GameObject show = Singleton<ResourcesManager>.GetInstance ().CreatePrefab ("Prefabs/Game/God_Show/god_show_8") as GameObject;
				show.transform.localPosition = Common.set_v3 (115, -40, 0);
				SkeletonAnimation ani = show.GetComponent<SkeletonAnimation> ();
				ani.state.Complete += delegate(Spine.AnimationState state, int trackIndex, int loopCount) {
						DOTween.To (() => ani.skeleton.a, x => ani.skeleton.a = x, 0, 0.000001f).OnComplete (delegate {
								Time.timeScale = 1;
								Util.SafeDestroy (show, 0);
								add_green_skeleton ();
						});
				};
		}

		private void add_green_skeleton ()
		//生成绿灵
		{
				Audio_manager.Ins ().play_se (Base_Data.god [8].effect_SE [0], 1);
				Define.UI_Root_mngr.battle_mngr.shake_screen (3, 10);
				GameObject go = Singleton<ResourcesManager>.GetInstance ().CreatePrefab ("Prefabs/Game/God/green_skeleton") as GameObject;
				skeleton_trans = go.transform;
				skeleton_trans.SetParent (Define.UI_Root_mngr.battle_mngr.combat_mngr.transform);
				// Subtracting the parent's world position places the skeleton at world (-180, 20,
				// 750), but only while the parent is unrotated and unscaled.
				Vector3 tmp_v3 = Common.set_v3 (-180, 20, 750) - skeleton_trans.parent.position;
				skeleton_trans.localPosition = tmp_v3;
				SkeletonAnimation ani = go.GetComponent<SkeletonAnimation> ();
				// The poison is tied to an animation event rather than to the animation's end, so
				// it lands mid-animation.
				ani.state.Event += Event;
				// Once its animation completes, the skeleton fades out over 1 s of scaled time and
				// is then destroyed.
				ani.state.Complete += delegate(Spine.AnimationState state, int trackIndex, int loopCount) {
						DOTween.To (() => ani.skeleton.a, x => ani.skeleton.a = x, 0, 1).OnComplete (delegate {
								Util.SafeDestroy (go, 0);
						});
				};
		}

		public void Event (Spine.AnimationState state, int trackIndex, Spine.Event e)
		{
				// Any other event the animation raises is ignored.
				if (e.Data.name.Equals ("baozha")) {
						add_posion_fog ();
				}
		}

		private void add_posion_fog ()
		//添加毒雾
		{
				// Uses the same nonzero-id buff rule as the other skills, but applies it to the
				// enemy group.
				foreach (FightUnit fightUnit in Singleton<FightManager>.GetInstance ().enemyGroup.fightUnits) {
						for (int i = 0; i < attackActionData.buffIds.Length; i++) {
								if (attackActionData.buffIds [i] != 0) {
										BuffData buffData = Singleton<ResourcesManager>.GetInstance ().buffDatas [attackActionData.buffIds [i]] [attackActionData.level];
										Util.AddBuffEffects (attackActionData.targetEffect, fightUnit.headEffectGameObject.transform);
										Singleton<BuffManager>.GetInstance ().AddNewBuff (fightUnit, null, buffData);

								}
						}
				}
				GameObject effect = Singleton<ResourcesManager>.GetInstance ().CreatePrefab ("Prefabs/Game/God/posion_fog") as GameObject;
				effect.transform.SetParent (Define.UI_Root_mngr.battle_mngr.combat_mngr.transform);
				Vector3 tmp_v3 = Common.set_v3 (150, 150, 750) - skeleton_trans.parent.position;
				effect.transform.localPosition = tmp_v3;
				// Assigning AnimationCompleted replaces any earlier handler. When the fog clip
				// ends, the effect is destroyed and the background is removed.
				effect.GetComponent<tk2dSpriteAnimator> ().AnimationCompleted = delegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
						Util.SafeDestroy (effect, 0);
						Define.UI_Root_mngr.battle_mngr.combat_mngr.god_bg_disappear ();
				};
		}
}
