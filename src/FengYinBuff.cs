/*
 * Extends the freeze buff with a seal effect: it drops an effect from effectValues[0] above the
 * target down to the target over effectValues[1] seconds, then plays a second clip, hides the
 * skeleton and loops a shake and scale sequence. While active the target cannot be attacked or
 * cured. BuffEnd kills the tweens by the effect's id, plays a closing clip, then fades and
 * destroys the effect and shows the target again.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Thinksquirrel.CoreGame;
//释放阴影攻击冻结敌方，降低动作速度
public class FengYinBuff : BingDongBuff
{
	protected override void BuffStart ()
	{
		base.BuffStart ();
		// Runs after base.BuffStart so this white tint overrides any colour set there.
		targetUnit.skeletonAnimation.skeleton.r = 1;
		targetUnit.skeletonAnimation.skeleton.g = 1;
		targetUnit.skeletonAnimation.skeleton.b = 1;
		targetUnit.CannotBeAttackedStateCount++;
		targetUnit.CanNotBeCureStateCount++;
		high = effectValues [0];
		go = ResourcesManager.GetInstance ().CreatePrefab (Define.SkillEffects_Path + "Skill_Effect_FengYin1");
		go.transform.parent = targetUnit.myTransform.parent;
		go.transform.localPosition = new Vector3 (targetUnit.myTransform.localPosition.x + 30,
			targetUnit.myTransform.localPosition.y + high, targetUnit.myTransform.localPosition.z + 1);
		spriteAnimator = go.GetComponentInChildren<tk2dSpriteAnimator> ();
		go.transform.DOLocalMoveY (targetUnit.myTransform.localPosition.y, effectValues[1]).OnComplete (() => {
			spriteAnimator.Play ("Skill_Effect_FengYin2");
			spriteAnimator.AnimationCompleted = (sprite, clip) => {
				targetUnit.skeletonAnimation.skeleton.a = 0;
				DOTween.Sequence ().Append (go.transform.DOShakePosition (.5f, new Vector3 (20, 0, 0), 10, 90, false).OnComplete (() => {
				})).
				Append (go.transform.DOScale (Vector3.one, 1f)).SetLoops (-1, LoopType.Yoyo).SetId (go);	
			};
		}).SetEase (Ease.Linear).SetId (go);
	}

	protected override void BuffEnd ()
	{
		base.BuffEnd ();
		// Both the drop tween and the looping sequence carry go as their id, so this stops both.
		DOTween.Kill (go);
		spriteAnimator.Play ("Skill_Effect_FengYin3");
		spriteAnimator.AnimationCompleted = (sprite, clip) => {
			go.GetComponent<tk2dSprite> ().DOFade (0, .3f).OnComplete (() => {
				UnityEngine.Object.Destroy (go);
			});
		};
		targetUnit.skeletonAnimation.skeleton.a = 1;
		targetUnit.CannotBeAttackedStateCount--;
		targetUnit.CanNotBeCureStateCount--;
	}

	float high;
	private float lastTimeScale;
	tk2dSpriteAnimator spriteAnimator;
	GameObject go;

}
