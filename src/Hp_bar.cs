/*
 * Draws a health bar that follows a fight unit's "haemalstrand" bone. Call init or init_enemy
 * first: both fetch the filler sprite, add a BoneFollower and subscribe UpdateFightHp, which
 * forwards new HP to refresh. Player bars also show a slot index that follows the unit's index
 * events. Enemy bars start invisible, reappear on each HP change and fade out over 5 s.
 */
using UnityEngine;
using DG.Tweening;

public class Hp_bar : MonoBehaviour {
		/// <summary>
		/// Set only by init_enemy; it switches refresh to the show-then-fade behaviour.
		/// </summary>
		bool is_enemy=false;
		/// <summary>
		/// Holds the HP from the last fade, so a refresh with unchanged HP does not restart the
		/// fade.
		/// </summary>
		int last_hp;

		public GameObject filler_obj;
		public tk2dTextMesh index_txt;

		FightUnit fightunit;
		tk2dSlicedSprite frame_sp;
		tk2dTiledSprite filler_sp;
		/// <summary>
		/// Full filler width; init_enemy sets it to 61.
		/// </summary>
		int hpbar_width=52;
		BoneFollower follower;

		// Use this for initialization
		public void init (FightUnit the_unit, int index) {
				filler_sp = filler_obj.GetComponent<tk2dTiledSprite> ();
				follower = gameObject.AddComponent<BoneFollower> ();
				fightunit = the_unit;
				fightunit.OnUpdateFightHp += UpdateFightHp;
				fightunit.OnUpdateIndex += reset_index;

				reset_bone_follower (the_unit.skeletonAnimation.GetComponent<SkeletonRenderer> ());

				// Only indices 1 to 6 are written; any other value leaves the text as it was.
				if (index >= 1 && index <= 6) {
						index_txt.text = index.ToString ();
				}
		}

		// Use this for initialization
		public void init_enemy (FightUnit the_unit) {
				is_enemy = true;

				frame_sp = GetComponent<tk2dSlicedSprite> ();
				filler_sp = filler_obj.GetComponent<tk2dTiledSprite> ();
				follower = gameObject.AddComponent<BoneFollower> ();

				fightunit = the_unit;
				fightunit.OnUpdateFightHp += UpdateFightHp;

				reset_bone_follower (the_unit.skeletonAnimation.GetComponent<SkeletonRenderer> ());

				hpbar_width = 61;
				frame_sp.color = Common.set_color (1, 1, 1, 0);
				filler_sp.color = Common.set_color (1, 1, 1, 0);

				last_hp = the_unit.currentHp;
		}

		public void reset_index (int index) {
				if (index >= 1 && index <= 6) {
						index_txt.text = index.ToString ();
				}
		}

		public void refresh (int hp, int hp_limit) {
				// Clamps the ratio to 0..1 so that overheal or negative HP cannot overstretch the
				// bar. For example, 30 of 120 HP gives 0.25 × 52 = 13 wide.
				float width = Mathf.Min (Mathf.Max ((float)hp / (float)hp_limit, 0), 1) * hpbar_width;
				filler_sp.dimensions=Common.set_v2 (width,8);

				if (is_enemy && last_hp != hp) {
						//slicedsprite弃用隐藏方式，doFade后sprite会自动开启，mask掉sprite之后再doFade即可
						frame_sp.DOKill (false);
						filler_sp.DOKill (false);

						frame_sp.color = Common.set_color (1, 1, 1, 1);
						filler_sp.color = Common.set_color (1, 1, 1, 1);
						frame_sp.DOFade (0, 5);
						filler_sp.DOFade (0, 5);

						last_hp = hp;
				}

		}

		void UpdateFightHp (params object[] objs) {
				// The first argument carries the new HP and is read through its string form.
				refresh (int.Parse (objs [0].ToString ()), fightunit.MaxHP);
		}

		public void reset_bone_follower (SkeletonRenderer spine_renderer) {

				// Only the bone's position is tracked; the bar keeps its own depth and rotation.
				follower.SkeletonRenderer = spine_renderer;
				follower.boneName = "haemalstrand";
				follower.followZPosition = false;
				follower.followBoneRotation = false;
		}
}
