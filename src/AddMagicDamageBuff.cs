/*
 * Adds effectValues[0] to the target's magic damage rate buff, and subtracts it on end.
 */
using UnityEngine;

public class AddMagicDamageBuff : Buff {

	protected override void BuffStart ()
	{
		targetUnit.magicDamageRateBuff += effectValues[0];
	}
	protected override void BuffEnd ()
	{
		targetUnit.magicDamageRateBuff -= effectValues[0];
	}
}
