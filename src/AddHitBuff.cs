/*
 * Adds effectValues[0] to the target's hit rate buff, and removes it on end.
 */
using UnityEngine;

public class AddHitBuff : Buff {

	protected override void BuffStart ()
	{
		targetUnit.hitRateBuff += effectValues[0];
	}
	
	protected override void BuffEnd ()
	{
		targetUnit.hitRateBuff -= effectValues[0];
	}
}
