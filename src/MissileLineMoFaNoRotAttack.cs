/*
 * Same as the line magic-missile attack, except the MoFaFeiDanMissileBase is told not to rotate.
 * It is flagged as a normal attack, not a skill effect.
 */
using UnityEngine;

public class MissileLineMoFaNoRotAttack : MissileParabolicAttack {

	public override void createMissle (GameObject go, FightUnit target)
	{
		if (!string.IsNullOrEmpty (attackActionData.startEffect)) {
			MoFaFeiDanMissileBase effectInstance = go.AddComponent<MoFaFeiDanMissileBase>();
			effectInstance.sourcesFightUnit = attacker;
			effectInstance.targetFightUnit = target;
			effectInstance.processEffect = attackActionData.processEffect;
			effectInstance.endEffect = attackActionData.endEffect;
			effectInstance.isSkillEffect = false;
			effectInstance.attackActionData = attackActionData;
			// This is the only setting that differs from MissileLineMoFaAttack.
			effectInstance.isRote = false;
		}
	}
}
