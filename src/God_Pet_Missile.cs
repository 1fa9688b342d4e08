/*
 * A missile that is aimed in init at the target's hurt-effect point, together with a fraction of
 * the target's max HP to use as damage. When its current animation clip finishes, it spawns a ring
 * effect, flies there in a straight line at constant speed, applies the damage and plays a blast
 * before destroying itself. The target position is read only once in init, so the missile does not
 * follow a target that moves.
 */
using UnityEngine;
using FieldOfView;
using DG.Tweening;

public class God_Pet_Missile : MonoBehaviour
{
		public tk2dSpriteAnimator ani;
		FightUnit target_unit;
		float speed = 1200;
		float damage_factor;
		Transform target_trans;
		Vector3 target_pos;
		
		public void init (FightUnit fu, float df)
		{
				target_unit = fu;
				target_trans = target_unit.hurtEffectGameObject.transform;
				target_pos = target_trans.position;
				damage_factor = df;
				
				Vector3 p_v3 = target_pos - this.transform.position;
				float angle = Mathf.Atan2 (p_v3.y, p_v3.x) * Mathf.Rad2Deg;
				this.transform.localEulerAngles = Common.set_v3 (0, 0, angle);
				
				// Only the x/y distance sets the flight time; e.g. 600 units at speed 1200 gives
				// 0.5 seconds, even if the z values differ.
				float touying_distance = Mathf.Sqrt (p_v3.x * p_v3.x + p_v3.y * p_v3.y);
				float time = touying_distance / speed;
				
				// Launch waits for the current clip to finish; hit_target later replaces this
				// handler.
				ani.AnimationCompleted = (sprite, clip) => 
				{
						GameObject ring = (GameObject)GameObject.Instantiate (Util.LoadPrefabFromResources ("Prefabs/Game/Pet/pet_ring"));
						ring.transform.SetParent (this.transform.parent);
						ring.transform.localPosition = this.transform.localPosition;
						ring.transform.localEulerAngles = this.transform.localEulerAngles;
						ring.GetComponent<tk2dSpriteAnimator> ().AnimationCompleted = (sprite_r, clip_r) => {
								GameObject.Destroy (ring);
						};
						
						this.transform.DOMove (target_pos, time).SetEase (Ease.Linear).OnComplete (() => {
								hit_target ();
						});
						Audio_manager.Ins ().play_se ("summon_fire_spriteSk01_hit", 0.2f);
						ani.Play ("ball");
				};
		}
		
		void hit_target ()
		{
				if (target_unit.IsDead () == false) {
						int hp = Mathf.RoundToInt (damage_factor * target_unit.MaxHP);
						// Damage scales with max HP and is raised to at least 1, e.g. a factor of
						// 0.001 on 300 HP rounds to 0 and becomes 1.
						if (hp <= 0) {
								hp = 1;	
						}
						// Damage is queued on FrameIncrementHp instead of being subtracted from HP
						// here.
						target_unit.FrameIncrementHp -= hp;
						DisplayUtil.showHp (hp, target_unit, false, false, true);
				}
				ani.Play ("blast");
				// Replacing the launch handler makes the end of the blast destroy the missile
				// instead of spawning another ring.
				ani.AnimationCompleted = (sprite, clip) => 
				{
						GameObject.Destroy (this.gameObject);		
				};
		}
}
