/*
 * Turns incoming hits into healing: the OnBeHurtList handler returns each hit's negated value and
 * shows a recovery effect on the unit for every hit.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Thinksquirrel.CoreGame;

//寂寒之咏
public class JiHanZhiYongBuff : Buff
{
	protected override void BuffStart ()
	{
		
		//吸收所有伤害转化为治疗效果 
		targetUnit.OnBeHurtList.Add (OnAbsorbDamage);

	}

	protected override void BuffEnd ()
	{
		targetUnit.OnBeHurtList.Remove (OnAbsorbDamage);
	}

	int OnAbsorbDamage (params object[] objs)
	{

		GameObject effect = ResourcesManager.GetInstance ().CreatePrefab (Define.Effect_Path + "Skill_Effect_HuiFu");
		effect.transform.parent = targetUnit.myTransform;
		effect.transform.eulerAngles = targetUnit.spineTransform.localEulerAngles;
		// Placed at half the unit's height, one unit forward on z.
		effect.transform.localPosition = new Vector3 (0, targetUnit.fightUnitAttribute.high / 2f, -1f);
		tk2dSpriteAnimator animator = effect.GetComponentInChildren<tk2dSpriteAnimator> ();
		if (animator != null) {
			tk2dSprite tksprite = animator.GetComponent<tk2dSprite> ();
			// When the clip ends, the sprite fades over 0.2 s and the parent object of the sprite
			// is destroyed.
			animator.AnimationCompleted = (sprite, clip) => {
				
				tksprite.DOFade (0, .2f).OnComplete (()=>{
					if (tksprite != null) {
						tksprite.transform.parent.gameObject.SafeDestroy ();
					}
				});
			};
		}
		// A hit of 120 returns -120.
		return -(int)objs [0];
	}

}
