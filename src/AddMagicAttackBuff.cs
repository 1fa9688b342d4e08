/*
 * Adds effectValues[0] to the target's magic attack power rate, and subtracts it on end.
 */
using UnityEngine;

public class AddMagicAttackBuff : Buff {
	
	protected override void BuffStart ()
	{
		targetUnit.magicAttackPowerRateBuff += effectValues[0];
	}
	protected override void BuffEnd ()
	{
		targetUnit.magicAttackPowerRateBuff -= effectValues[0];
	}
}
