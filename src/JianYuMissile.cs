/*
 * Moves a falling projectile vertically to its target's height over a short random time. On
 * landing, if the target is alive, it deals skill damage scaled by the action's first effect value
 * and spawns the end effect. It then fades out and destroys itself. target, attacker and
 * attackActionData must be set before Start runs.
 */
using System;
using UnityEngine;
using DG.Tweening;
using System.Globalization;

public class JianYuMissile : MonoBehaviour
{
	public FightUnit target;
	private tk2dSprite jianyuSprite1;
	
	private tk2dSpriteAnimator spriteAnimator;
	public AttackActionData attackActionData;
	public FightUnit attacker;
	public float speed = 1000;
	
	void Start ()
	{	
		float dis =  UnityEngine.Random.Range(230,250);
		spriteAnimator = GetComponent<tk2dSpriteAnimator>();
		jianyuSprite1 = GetComponent<tk2dSprite>();
		spriteAnimator.Play("Skill_Effect_JianYu2");
		
		// The integer Random.Range gives 230 to 249, so at speed 1000 the fall takes about 0.23 to
		// 0.25 seconds; only Y moves.
		float time = dis/speed;
		
		
		
		transform.DOLocalMoveY(target.myTransform.localPosition.y, time,false).SetEase(Ease.Linear).OnComplete(()=>{
			spriteAnimator.Play("Skill_Effect_JianYu3");
			if(FightRuleUtil.CheckFightUnitAlive(target))
			{
				// The buff is lowered by 1 minus the effect value for this one hit and then
				// restored, so an effect value of 0.6 makes the hit use damageRateBuff - 0.4.
				attacker.damageRateBuff -= (1f - float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture));
				FightRuleUtil.SkillAttackDamage(attacker,target);
				attacker.damageRateBuff += (1f - float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture));
				if(!string.IsNullOrEmpty(attackActionData.endEffect))
				{
					GameObject endEffect =  ResourcesManager.GetInstance().CreatePrefab(Define.SkillEffects_Path + attackActionData.endEffect);
					// The end effect is placed at the target and destroys itself when its
					// animation completes.
					endEffect.transform.parent = target.myTransform.parent;
					endEffect.transform.eulerAngles = target.myTransform.localEulerAngles;
					endEffect.transform.localPosition = target.myTransform.localPosition;
					endEffect.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = delegate(tk2dSpriteAnimator sprite1, tk2dSpriteAnimationClip clip1) {
                        Util.SafeDestroy(endEffect);
					};
				}
			}
			jianyuSprite1.DOFade(0f, 0.5f).OnComplete (() => {
				Destroy(gameObject);
			});
		});
	}
}
