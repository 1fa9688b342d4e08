/*
 * Like the parabolic missile attack, but each projectile gets a LineMissileBase component, set up
 * with the attacker, the target and the end effect.
 */
using UnityEngine;

public class MissileLineAttack : MissileParabolicAttack {

	public override void createMissle (GameObject go, FightUnit target)
	{
		LineMissileBase missileBase = go.AddComponent<LineMissileBase>();
		missileBase.sourcesFightUnit = attacker;
		missileBase.targetFightUnit = target;
		missileBase.endEffect = attackActionData.endEffect;
	}
}
