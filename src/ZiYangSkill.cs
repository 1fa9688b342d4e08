/*
 * Plays a healing effect on the attacker and heals each selected target by a share of the
 * attacker's maximum HP.
 */
using UnityEngine;
using DG.Tweening;
using System.Globalization;

public class ZiYangSkill : ActionSkill {
	public override void DoEffectFrame() {
		ShowTargetSkillStartEffect (attacker,attacker.attackEffectGameObject.transform);
		GameObject skillHuiFuGO = Singleton<ResourcesManager>.GetInstance().CreatePrefab (Define.Effect_Path + "Skill_Effect_HuiFu");
		skillHuiFuGO.transform.parent = attacker.myTransform ;
		skillHuiFuGO.transform.eulerAngles = attacker.spineTransform.localEulerAngles;
		// The effect is centred at half the attacker's height, one unit lower.
		skillHuiFuGO.transform.localPosition = new Vector3 (0, attacker.fightUnitAttribute.high / 2f - 1f, 0);
		tk2dSpriteAnimator goSpriteAnim = skillHuiFuGO.GetComponentInChildren <tk2dSpriteAnimator>();
		if (goSpriteAnim != null) {
			tk2dSprite tksprite = goSpriteAnim.GetComponent<tk2dSprite>();
			// After the clip ends the sprite fades over 0.2 s, then its parent object is
			// destroyed.
			goSpriteAnim.AnimationCompleted = delegate(tk2dSpriteAnimator sprite,tk2dSpriteAnimationClip clip) {
				tksprite.DOFade(0, 0.2f).OnComplete (() => {
					if (tksprite != null) {
						Util.SafeDestroy(tksprite.transform.parent.gameObject);
					}
				});
			};
		}
		base.DoEffectFrame ();
	}

	public override void DoSkillFrame() {
		System.Collections.Generic.List<FightUnit> fightUnits = TargetsSelectorUtil.GetTargets(attackActionData.targetSelectType,attacker,attackActionData.range,attackActionData.targetCount);
		// Heal is MaxHP times effectValues[0], rounded and the same for every target, e.g. 1000 ×
		// 0.15 = 150.
		int val = Mathf.RoundToInt (attacker.MaxHP * float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture));
		foreach (FightUnit t in fightUnits) {
			FightRuleUtil.CureCaculate (val, t, false);
		}
		base.DoSkillFrame ();
	}
}
