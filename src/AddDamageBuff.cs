/*
 * Adds effectValues[0] to the target's damage rate buff, and removes it on end.
 */
using UnityEngine;

public class AddDamageBuff : Buff {

	protected override void BuffStart ()
	{
		targetUnit.damageRateBuff += effectValues[0];
	}
	
	protected override void BuffEnd ()
	{
		targetUnit.damageRateBuff -= effectValues[0];
	}
}
