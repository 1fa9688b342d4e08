/*
 * Like the parabolic missile attack, but each projectile gets a MissileNoRot component, set up
 * with the attacker, the target and the end effect.
 */
using UnityEngine;

public class MissileParabolicNoRotAttack : MissileParabolicAttack {

	public override void createMissle (GameObject go, FightUnit target)
	{
		MissileNoRot missileBase = go.AddComponent<MissileNoRot>();
		missileBase.sourcesFightUnit = attacker;
		missileBase.targetFightUnit = target;
		missileBase.endEffect = attackActionData.endEffect;
	}
}
