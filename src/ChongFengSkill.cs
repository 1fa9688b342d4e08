/*
 * Performs a timed charge at the first enemy unit. StartAttack loops the idle2 animation and hooks
 * the frame handlers itself, without calling the base start. The effect frame waits two seconds,
 * then moves the attacker at a fixed speed toward the spot where it meets the target. On arrival
 * it deals one boosted hit, buffs that same unit, clears the target and returns to searching. Both
 * idle-lock animation names are added and removed in pairs, so each lock is released at its stage.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Globalization;

public class ChongFengSkill : ActionSkill {
	private tk2dSpriteAnimator spriteAnimator{
		get;
		set;
	}
	
	private float speed{
		get;
		set;
	}

	/// <summary>
	/// sb is only a dummy value; tweening it to 0 over 2 seconds makes the OnComplete callback act
	/// as a two-second delay before the charge starts.
	/// </summary>
	private float sb;

	public override void StartAttack() {
		attacker.skeletonAnimation.state.SetAnimation(0, "idle2", true);
		attacker.attack(attackActionData.actionName, true);
		attacker.canNotChangeIdleListAnimationNames.Add("idle2");
		attacker.SkillFrameHandler += DoSkillFrame;
		attacker.EffectFrameHandler += DoEffectFrame;
	}

	public override void DoEffectFrame() {
		Audio_manager.Ins ().play_se ("WildBoar_sk01", 0.2f);

		// effectValues[1] is the attacker's charge speed, parsed in the invariant culture so a '.'
		// decimal works under any locale.
		speed = float.Parse (attackActionData.effectValues [1], CultureInfo.InvariantCulture);
		attacker.changeMachineState (StateType.NoActions);
		attacker.skeletonAnimation.state.SetAnimation (0, "idle2", true);
		// The unit is captured here, so the later move, damage and buffs all use this unit even
		// after attacker.targetUnit is cleared.
		var target = attacker.fightGroup.targetGroup.FirstUnit;
		attacker.targetUnit = target;
		attacker.FaceToTarget ();
		DOTween.To (() => {
			return sb;
		}, (float x) => {
			sb = x;
		}, 0f, 2f).OnComplete (() => {
			attacker.canNotChangeIdleListAnimationNames.Remove ("idle2");
			attacker.skeletonAnimation.state.SetAnimation (0, Define.SKILL01, true);
			attacker.canNotChangeIdleListAnimationNames.Add (Define.SKILL01);
			var go = ShowTargetSkillStartEffect (attacker, attacker.attackEffectGameObject.transform);
			// The gap is the x distance minus half the attacker's width, and f is the time to
			// close it with both units approaching. For example, with units 300 apart, a width of
			// 100, a target speed of 50 and a charge speed of 200: the gap is 250, so f is 1
			// second and the attacker moves 200 units.
			var targetPos = Mathf.Abs (attacker.myTransform.localPosition.x - target.myTransform.localPosition.x) - attacker.fightUnitAttribute.width / 2f;
			var f = targetPos / (target.MoveSpeed + speed);
			Define.UI_Root_mngr.battle_mngr.shake_screen (10f, 10);
			// When the attacker's spine y rotation is above 0, x decreases, otherwise it
			// increases. The distance covered is speed times f, over f seconds at linear easing.
			attacker.myTransform
					.DOLocalMoveX (attacker.myTransform.localPosition.x - speed * (attacker.spineTransform.localEulerAngles.y > 0 ? 1 : -1) * f, f)
					.SetEase (Ease.Linear)
					.OnComplete (() => {
					attacker.canNotChangeIdleListAnimationNames.Remove (Define.SKILL01);
					var p = float.Parse (attackActionData.effectValues [0], CultureInfo.InvariantCulture);
					// The extra damage rate from effectValues[0] is added only around this one
					// damage call and then taken back, so damageRateBuff returns to its prior
					// value.
					attacker.damageRateBuff += p;
					FightRuleUtil.SkillAttackDamage (attacker, attacker.targetUnit);
					attacker.damageRateBuff -= p;
					Define.UI_Root_mngr.battle_mngr.shake_screen (0.5f, 30);
					go.GetComponentInChildren<tk2dSpriteAnimator>().Play (attackActionData.endEffect);
					var targets = new List<FightUnit> ();
					targets.Add (target);
					AddBuffs (targets);
					attacker.targetUnit = null;
					attacker.changeMachineState (StateType.SearchTargetState);
				});
		});
		base.DoEffectFrame ();
	}
}
