/*
 * While active, each attack damage event on the target heals the target's fartherFightUnit by the
 * fraction effectValues[0] of that damage.
 */
using UnityEngine;

public class AttackVampireToParentBuff : Buff {
	
	protected override void BuffStart ()
	{
		this.targetUnit.OnAttackDamageHurt +=OnVampireDamage;
	}
	
	protected override void BuffEnd ()
	{
		targetUnit.OnAttackDamageHurt -= OnVampireDamage;
		targetUnit.FrameIncrementHp -= targetUnit.MaxHP;
	}
	
	void OnVampireDamage (params object[] objs)
	{
		// Rounds up and has a floor of 1. For example, 7 damage at 0.1 heals 1, and zero damage
		// still heals 1.
		int cureHp = Mathf.CeilToInt ((int)objs [0] * effectValues [0]);
		if (cureHp <= 0) {
			cureHp = 1;
		}
		FightRuleUtil.CureCaculate (cureHp, targetUnit.fartherFightUnit, true);
	}

}
