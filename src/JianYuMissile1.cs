/*
 * Falling projectile like JianYuMissile, except that it lands at the attacker's height and deals
 * no damage; it only plays the landing animation and end effect. It finds its animator on a child.
 * If a map is loading when it lands, it destroys itself at once.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class JianYuMissile1 : MonoBehaviour
{
	public FightUnit target;
	private tk2dSprite jianyuSprite1;
	
	private tk2dSpriteAnimator spriteAnimator;
	public AttackActionData attackActionData;
	public FightUnit attacker;
	public float speed = 1300;
	
	void Start ()
	{	
		float dis =  UnityEngine.Random.Range(230,250);
		spriteAnimator = GetComponentInChildren<tk2dSpriteAnimator>();
		// The sprite is taken from the animator's own object, which may be a child.
		jianyuSprite1 = spriteAnimator.GetComponent<tk2dSprite>();
		spriteAnimator.Play("Skill_Effect_JianYu2");
		
		float time = dis/speed;
		
		// Falls to the attacker's Y, not the target's; 230 to 249 units at speed 1300 takes about
		// 0.18 to 0.19 seconds.
		transform.DOLocalMoveY(attacker.myTransform.localPosition.y, time,false).SetEase(Ease.Linear).OnComplete(()=>{
			if(Define.UI_Root_mngr.is_loading_map())
			{
				Destroy(this.gameObject);
				return;
			}
			spriteAnimator.Play("Skill_Effect_JianYu3");
			
			if(!string.IsNullOrEmpty(attackActionData.endEffect))
			{
				GameObject endEffect =  ResourcesManager.GetInstance().CreatePrefab(Define.SkillEffects_Path + attackActionData.endEffect);
				endEffect.transform.parent = target.myTransform.parent;
				endEffect.transform.eulerAngles = target.myTransform.localEulerAngles;
				// The effect takes the target's parent and rotation but this projectile's
				// position.
				endEffect.transform.localPosition = transform.localPosition;
				endEffect.GetComponentInChildren<tk2dSpriteAnimator>().AnimationCompleted = delegate(tk2dSpriteAnimator sprite1, tk2dSpriteAnimationClip clip1) {
                    Util.SafeDestroy(endEffect);
                };
			}
			
			// Fades over half a second, then removes the projectile.
			jianyuSprite1.DOFade(0f, 0.5f).OnComplete (() => {
                if (gameObject != null)
                {
                    Util.SafeDestroy(gameObject);
                }
			});
		});
	}
}
