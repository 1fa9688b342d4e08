/*
 * Like the parabolic missile attack, but each projectile gets a MoFaFeiDanMissileBase component,
 * flagged as a normal attack rather than a skill effect.
 */
using UnityEngine;

public class MissileLineMoFaAttack : MissileParabolicAttack {

	public override void createMissle (GameObject go, FightUnit target)
	{
		// No component is added when startEffect is empty. The base DoAttackFrame only calls this
		// method when startEffect is non-empty anyway.
		if (!string.IsNullOrEmpty (attackActionData.startEffect)) {
			MoFaFeiDanMissileBase effectInstance = go.AddComponent<MoFaFeiDanMissileBase>();
			effectInstance.sourcesFightUnit = attacker;
			effectInstance.targetFightUnit = target;
			effectInstance.processEffect = attackActionData.processEffect;
			effectInstance.endEffect = attackActionData.endEffect;
			effectInstance.isSkillEffect = false;
			effectInstance.attackActionData = attackActionData;
		}
	}
}
