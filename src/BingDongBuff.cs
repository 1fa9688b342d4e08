/*
 * Freezes the target. It saves and then zeroes the skeleton time scale and every per-action
 * animation time scale, applies a fixed tint and adds the fight, move and skill locks. End
 * restores the saved colour, scales and locks. A unit that can't be controlled is left untouched
 * at both start and end.
 */
using UnityEngine;
using Spine;
using System.Collections.Generic;

public class BingDongBuff : Buff {
	
	float lastTimeScale = 0f;
	Color lastColor;
	/// <summary>
	/// Per-action time scales saved at start, so that end can put each one back.
	/// </summary>
	Dictionary<FightUnit.ActionState,float> lastAnimationTimeScaleDictionary = new Dictionary<FightUnit.ActionState, float>();
	protected override void BuffStart ()
	{
		if(!IsCanControled())
		{			
			return;
		}
		this.lastTimeScale = targetUnit.skeletonAnimation.timeScale;
		lastColor = new Color( targetUnit.skeletonAnimation.skeleton.r,
			targetUnit.skeletonAnimation.skeleton.g,
			targetUnit.skeletonAnimation.skeleton.b,
			1);
		targetUnit.skeletonAnimation.skeleton.r = 0.3764706f;
		targetUnit.skeletonAnimation.skeleton.g = 0.8392157f;
		targetUnit.skeletonAnimation.skeleton.b = 0.9372549f;
		
		targetUnit.skeletonAnimation.timeScale =0;
		
		targetUnit.UnAbleFightCount+=1;
		targetUnit.UnAbleMoveCount+=1;
		targetUnit.UnAbleUseSkillCount +=1;
		// The keys are copied first, because assigning through the indexer while enumerating Keys
		// can invalidate the enumerator.
		List<FightUnit.ActionState> keyList = new List<FightUnit.ActionState>(targetUnit.AnimationTimeScaleDictionary.Keys);
		foreach(FightUnit.ActionState key in keyList)
		{
			lastAnimationTimeScaleDictionary[key] = targetUnit.AnimationTimeScaleDictionary[key];
			targetUnit.AnimationTimeScaleDictionary[key] = 0;
		}
		
	}
	
	protected override void BuffEnd ()
	{
		if(!IsCanControled())
		{
			return;
		}
		targetUnit.skeletonAnimation.skeleton.r = lastColor.r;
		targetUnit.skeletonAnimation.skeleton.g = lastColor.g;
		targetUnit.skeletonAnimation.skeleton.b = lastColor.b;
		// Alpha comes back as 1, because lastColor was built with an alpha of 1.
		targetUnit.skeletonAnimation.skeleton.a = lastColor.a;
		targetUnit.skeletonAnimation.timeScale = this.lastTimeScale;
		
		targetUnit.UnAbleFightCount-=1;
		targetUnit.UnAbleMoveCount-=1;
		targetUnit.UnAbleUseSkillCount -=1;
		foreach(var v in lastAnimationTimeScaleDictionary)
		{
			targetUnit.AnimationTimeScaleDictionary[v.Key] = v.Value;
		}
		
	}
	
}
