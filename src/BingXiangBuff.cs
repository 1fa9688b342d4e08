/*
 * Extends the freeze. Start spawns an effect that fades out and destroys itself once its animation
 * finishes. It then heals the target, makes it invincible and freezes it through the base start.
 * End removes the invincibility before the base unfreeze.
 */
using UnityEngine;
using DG.Tweening;

public class BingXiangBuff : BingDongBuff{

	
	protected override void BuffStart ()
	{
		GameObject hudunObj = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.Effect_Path+"Skill_Effect_HuiFu");
		hudunObj.transform.parent = this.targetUnit.myTransform;
		hudunObj.transform.eulerAngles = targetUnit.spineTransform.localEulerAngles;
		hudunObj.transform.localPosition = new Vector3(0,targetUnit.fightUnitAttribute.high/2,-1);
		tk2dSpriteAnimator anim =hudunObj.GetComponentInChildren<tk2dSpriteAnimator>();
		if(anim != null)
		{
			tk2dSprite tksprite = anim.GetComponent<tk2dSprite>() as tk2dSprite;
			anim.AnimationCompleted = (sprite, clip) =>{
				tksprite.DOFade(0,0.2f).OnComplete(()=>{
					if(tksprite!= null)
					{
						Util.SafeDestroy(tksprite.transform.parent.gameObject,0);
					}
				});
			};
		}
		
		
		// The heal is effectValues[0] of MaxHP; for example, 0.25 with a MaxHP of 800 heals 200.
		int hudunHp = (int)(effectValues[0]*targetUnit.MaxHP);
		
		FightRuleUtil.CureCaculate(hudunHp, this.targetUnit,true);
		this.targetUnit.InvincibleStateCount +=1;
		base.BuffStart();
	}
	
	protected override void BuffEnd ()
	{
		targetUnit.InvincibleStateCount --;
		base.BuffEnd ();
	}
}
