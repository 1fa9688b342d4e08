/*
 * Stacks attack power on the target, adding effectValues[0] per start. On reaching effectValues[1]
 * stacks it starts an explosion and clears itself, which removes all of the stacked power. The
 * explosion coroutine runs on FightManager, so it isn't tied to this component. It places three
 * effects 0.2 seconds apart on random spots ahead of the group's LastUnit. After the third, it
 * hits each living unit in the target's group.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class BlastBuff : Buff {

	public int count = 0;
	float totalRate = 0;
	protected override void BuffStart ()
	{
		if (this.count < effectValues[1]) {
			this.count ++;		
			totalRate += effectValues[0];			
			targetUnit.attackPowerRateBuff += effectValues[0];
			if(count == effectValues[1])
			{					
				AOEHurt();
				ClearBuff();
			}
		}
	}

	protected override void BuffEnd ()
	{
		targetUnit.attackPowerRateBuff -= totalRate;
	}
	
	void AOEHurt()
	{		 
		Singleton<FightManager>.GetInstance().StartCoroutine(createBoom());
	}
	
	IEnumerator createBoom()
	{
		List<Vector3> posVector3s = new List<Vector3>();
		for(int i=0;i<5;i++)
		{
			// Spots are spaced 180 apart on x, plus a jitter of 20 to 49. On y they sit 70 to 99
			// above the target.
			posVector3s.Add(new Vector3(targetUnit.fightGroup.LastUnit.myTransform.localPosition.x+Random.Range(20,50)+180*i,
			                                           Random.Range(70,100) + targetUnit.myTransform.localPosition.y,
			                                           targetUnit.myTransform.localPosition.z - 1));			
		}
		
		for(int i=0;i<3;i++)
		{
			GameObject targetEffect = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path+"Skill_Effect_XinLingJingHai");
			targetEffect.transform.parent = this.targetUnit.myTransform.parent;
			int r = Random.Range(0,posVector3s.Count);
			Vector3 v = posVector3s[r];
			targetEffect.transform.localPosition = v;
			// Removing a used spot makes each of the three effects land on a different spot.
			posVector3s.Remove(v);
			targetEffect.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = ((sprite, clip) =>{
				Util.SafeDestroy(sprite.gameObject,0);
			});
			
			yield return new WaitForSeconds(0.2f);
			// Damage is dealt only once, after the third effect, and only if the group is still
			// alive.
			if(i==2 && targetUnit.fightGroup.IsLive())
			{
				foreach(var v1 in targetUnit.fightGroup.fightUnits)
				{
					if(FightRuleUtil.CheckFightUnitAlive(v1))
					{	
						// The magic power raise of effectValues[2] wraps only this single hit, so
						// the source's rate is back to its old value after each call.
						this.sourceUnit.magicAttackPowerRateBuff +=effectValues[2];
						FightRuleUtil.SkillAttackDamage (this.sourceUnit , v1 );	
						this.sourceUnit.magicAttackPowerRateBuff -=effectValues[2];
					}
				}	
			}									
		}
	}
}
