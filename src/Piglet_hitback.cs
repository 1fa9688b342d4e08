/*
 * Knockback buff. It blocks the target's fighting, moving and skill use, then jumps the target
 * back along x. The buff clears itself when the jump ends, and BuffEnd undoes the three counters.
 */
using UnityEngine;
using DG.Tweening;
/**
 * 小猪砸中反弹
 **/
public class Piglet_hitback : Buff
{
		
		public Piglet_hitback ()
		{
		}

		protected override void BuffStart ()
		{
				targetUnit.UnAbleFightCount ++;
				targetUnit.UnAbleMoveCount ++;
				targetUnit.UnAbleUseSkillCount ++;
				// effectValues[0] is the backward distance. For example, 100 from x 300 lands at x
				// 200.
				Vector3 v3 = new Vector3 (targetUnit.myTransform.localPosition.x - effectValues [0], targetUnit.myTransform.localPosition.y, targetUnit.myTransform.localPosition.z);
				// effectValues[2] is the jump height and effectValues[1] the duration.
				targetUnit.myTransform.DOLocalJump (v3, effectValues [2], 1, effectValues [1]).SetEase (Ease.Linear).OnComplete (OnCompleted);
		}

		protected override void BuffEnd ()
		{
				targetUnit.UnAbleFightCount --;
				targetUnit.UnAbleMoveCount --;
				targetUnit.UnAbleUseSkillCount --;
		}

		protected virtual void OnCompleted ()
		{
				ClearBuff ();
		}
}
