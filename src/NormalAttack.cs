/*
 * A basic melee attack. StartAttack plays the animation and subscribes one handler for damage and
 * one for the visual effect. Each handler unsubscribes itself after its first call, so one attack
 * gives at most one hit and one effect. EndAttack removes both in case a frame never came. The
 * handlers are virtual so subclasses can change the hit or the effect.
 */
using UnityEngine;

public class NormalAttack : IAttack {

	public override void StartAttack ()
	{
		attacker.attack (attackActionData.actionName, false);
		attacker.AttackFrameHandler += DoAttackFrame;
		attacker.EffectFrameHandler += DoEffectFrame;
		base.StartAttack ();
	}

	public virtual void DoAttackFrame ()
	{
		// Damage is dealt only if CheckAttackTarget passes at the moment of the frame.
		if (attacker.CheckAttackTarget ()) {
			FightRuleUtil.NormalAttackDamage (attacker, attacker.targetUnit, false);
		}
		// This removal runs whether or not damage was dealt.
		attacker.AttackFrameHandler -= DoAttackFrame;
	}

	public virtual void DoEffectFrame ()
	{ 
		// A unit with no attack effect name shows nothing, but the handler still unsubscribes.
		if (!string.IsNullOrEmpty (attacker.fightUnitAttribute.attackEffectName)) {
			ShowSpineBoneEffect (Define.AttackEffects_Path + attacker.fightUnitAttribute.attackEffectName, attacker, attacker.attackEffectGameObject.transform);
		}

		attacker.EffectFrameHandler -= DoEffectFrame;
	}

	public override void EndAttack ()
	{
		// Removing a handler that has already removed itself has no effect.
		attacker.AttackFrameHandler -= DoAttackFrame;
		attacker.EffectFrameHandler -= DoEffectFrame;
	}
}
