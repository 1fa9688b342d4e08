/*
 * Turns a physical attacker into a magic attacker by switching its attack type and swapping its
 * physical and magic attack power. It also raises the magic damage rate by effectValues[0] for any
 * target. End restores the saved type and powers only if a swap happened.
 */
using UnityEngine;

public class ChangeToMagicAttackBuff : Buff {
	
	AttackType lastAttackType;
	int lastPhysicalAttackPower;
	int lastMagicAttackPower;
	bool isChanged = false;
	
	protected override void BuffStart ()
	{
		if(this.targetUnit.FightUnitAttackType == AttackType.AttackType_PhysicalAttack)
		{
			isChanged = true;
			lastAttackType = targetUnit.FightUnitAttackType;
			lastMagicAttackPower = targetUnit._MagicAttackPower;
			lastPhysicalAttackPower = targetUnit._PhysicalAttackPower;
			targetUnit.FightUnitAttackType = AttackType.AttackType_MagiclAttack;
			// For example, physical 300 and magic 50 become magic 300 and physical 50.
			targetUnit._MagicAttackPower = lastPhysicalAttackPower;
			targetUnit._PhysicalAttackPower = lastMagicAttackPower;
		}
		targetUnit.magicDamageRateBuff += effectValues[0];
	}
	
	protected override void BuffEnd ()
	{
		if(isChanged)
		{
			targetUnit.FightUnitAttackType = lastAttackType;
			targetUnit._MagicAttackPower = lastMagicAttackPower;
			targetUnit._PhysicalAttackPower = lastPhysicalAttackPower;
		}
		targetUnit.magicDamageRateBuff -= effectValues[0];
	}
}
