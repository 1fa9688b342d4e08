/*
 * Piercing projectile like LineThroughMissileBase without the start animation: init starts the
 * 1500-unit flight at speed 700 and the hit-check coroutine at once. Each enemy is hit at most
 * once, and the damage rate falls by subDamageRate per hit, down to minDamageRate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class LineThroughMissileBase1:MissileBase
{
	public float totalDamageRate;
	public float subDamageRate;
	public float minDamageRate;
	private List<FightUnit> hurtFightUnits;
	private int delTime;
	
	public float moveSpeed = 700;
	public int count = 2;
	private float dis = 1500;
	
	public override void init ()
	{
		delTime = 2;
		hurtFightUnits = new List<FightUnit>();
		
		selfTransform = transform;
		selfTransform.localEulerAngles = sourcesFightUnit.spineTransform.localEulerAngles;
		
		// 1500 units at speed 700 takes about 2.14 seconds.
		float time = dis/moveSpeed;
		
		Vector3 pos = sourcesFightUnit.myTransform.localPosition;
		
		// Positive y spine rotation sends the flight toward negative x, and time is unaffected.
		if(sourcesFightUnit.spineTransform.localEulerAngles.y > 0)
		{
			dis *= -1;
		}
		selfTransform.DOLocalMoveX( pos.x + dis,time).SetEase(Ease.Linear).OnComplete(delegate {
			Destroy(this.gameObject);
		});
		
		StartCoroutine(doCheckDamage());
	}
	
	private IEnumerator doCheckDamage()
	{
		while(true)
		{
			delTime++;
			// Starting delTime at 2 makes the first check run on the first frame.
			if(delTime >= count)
			{
				delTime = 0;
				foreach(FightUnit fightUnit in sourcesFightUnit.fightGroup.targetGroup.fightUnits)
				{
					if(hurtFightUnits.Contains(fightUnit))
					{
						continue;
					}
					if(Util.Distance(selfTransform.localPosition, fightUnit.myTransform.localPosition) < fightUnit.fightUnitAttribute.width && Util.DistanceY(selfTransform.localPosition, fightUnit.myTransform.localPosition) < fightUnit.fightUnitAttribute.high)
					{
						// The rate is added only for this hit and removed right after, so the
						// source's own buff is unchanged between hits.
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
