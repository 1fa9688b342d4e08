/*
 * Fires a piercing projectile that, once its start animation ends, travels 1500 units in the
 * source's facing direction and hits each enemy it overlaps once. A coroutine checks for overlaps
 * every count-th frame. For each hit it temporarily adds totalDamageRate to the source's
 * damageRateBuff, then lowers the rate by subDamageRate, down to minDamageRate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class LineThroughMissileBase:MissileBase
{
	public float totalDamageRate;
	public float subDamageRate;
	public float minDamageRate;
	private List<FightUnit> hurtFightUnits;
	private int delTime;
	
	public float moveSpeed = 1000;
	public int count = 2;
	private float dis = 1500;
	
	public override void init ()
	{
		// Starting at 2 with count 2 makes the first check run on the first frame.
		delTime = 2;
		hurtFightUnits = new List<FightUnit>();
		
		selfTransform = transform;
		selfTransform.localEulerAngles = sourcesFightUnit.spineTransform.localEulerAngles;
		
		tk2dSpriteAnimator animatedSprite = GetComponentInChildren<tk2dSpriteAnimator>();
		
		float time = dis/moveSpeed;
		
		Vector3 pos = sourcesFightUnit.myTransform.localPosition;
		
		// Positive y spine rotation sends the flight toward negative x; time was computed first,
		// so it stays positive.
		if(sourcesFightUnit.spineTransform.localEulerAngles.y > 0)
		{
			dis *= -1;
		}
		// Movement and hit checks start only when the start animation completes.
		animatedSprite.AnimationCompleted = delegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
			animatedSprite.Play("Skill_Effect_ChuanXinJian2");
			selfTransform.DOLocalMoveX( pos.x + dis,time).SetEase(Ease.Linear).OnComplete(delegate {
				Destroy(this.gameObject);
			});
			
			StartCoroutine(doCheckDamage());
		};
	}
	
	private IEnumerator doCheckDamage()
	{
		while(true)
		{
			// With count 2 the check runs every other frame after the first; the loop ends only
			// when the object is destroyed.
			delTime++;
			if(delTime >= count)
			{
				delTime = 0;
				foreach(FightUnit fightUnit in sourcesFightUnit.fightGroup.targetGroup.fightUnits)
				{
					if(hurtFightUnits.Contains(fightUnit))
					{
						continue;
					}
					// A hit needs the distance under the target's width and the vertical distance
					// under its height.
					if(Util.Distance(selfTransform.localPosition, fightUnit.myTransform.localPosition) < fightUnit.fightUnitAttribute.width && Util.DistanceY(selfTransform.localPosition, fightUnit.myTransform.localPosition) < fightUnit.fightUnitAttribute.high)
					{
						// The rate falls per hit: starting at 1.0 with a step of 0.3 and a floor
						// of 0.5 gives 1.0, 0.7, 0.5, 0.5 for successive targets.
						sourcesFightUnit.damageRateBuff += totalDamageRate;
						FightRuleUtil.SkillAttackDamage(sourcesFightUnit, fightUnit);
						hurtFightUnits.Add(fightUnit);
						sourcesFightUnit.damageRateBuff -= totalDamageRate;
						totalDamageRate -= subDamageRate;
						totalDamageRate= Mathf.Max(minDamageRate, totalDamageRate);
					}
				}
			}
			yield return null;
		}
	}
}
