/*
 * Knocks the target away from the source with a one-bounce jump tween. Fighting, moving and skill
 * use stay locked until the tween completes, and completion clears the buff. A target that can't
 * be controlled drops the buff at once, and its end then skips the unlocks.
 */
using UnityEngine;
using DG.Tweening;

public class BeatbackBuff : Buff {
	
	protected override void BuffStart ()
	{
		if(!IsCanControled())
		{
			ClearBuff();
			return;
		}
		targetUnit.UnAbleFightCount+=1;
		targetUnit.UnAbleMoveCount+=1;
		targetUnit.UnAbleUseSkillCount +=1;
		
		// The target moves left by effectValues[0] unless the source is further left, in which
		// case it moves right. The jump height is effectValues[2] and its duration is
		// effectValues[1].
		Vector3 backPos = new Vector3(targetUnit.myTransform.localPosition.x-effectValues[0],targetUnit.myTransform.localPosition.y,targetUnit.myTransform.localPosition.z);
		if(sourceUnit.myTransform.localPosition.x < targetUnit.myTransform.localPosition.x)
		{
			backPos = new Vector3(targetUnit.myTransform.localPosition.x+effectValues[0],targetUnit.myTransform.localPosition.y,targetUnit.myTransform.localPosition.z);
		}
		targetUnit.targetUnit = null;
		targetUnit.myTransform.DOLocalJump (backPos,effectValues[2],1,effectValues[1]).SetEase(Ease.Linear).OnComplete(OnCompleted);
		
			
	}
	
	protected override void BuffEnd ()
	{
		if(!IsCanControled())
		{
			return;
		}
		targetUnit.UnAbleFightCount-=1;
		targetUnit.UnAbleMoveCount-=1;
		targetUnit.UnAbleUseSkillCount -=1;
	}
	
	/// <summary>
	/// Completing the jump is what ends the buff, so subclasses that override this must still clear
	/// it.
	/// </summary>
	protected virtual void OnCompleted()
	{
		ClearBuff();
	}
}
