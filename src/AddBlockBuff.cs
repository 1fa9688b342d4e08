/*
 * Adds effectValues[0] to the target's block rate buff, and takes it off again on end.
 */
using UnityEngine;

public class AddBlockBuff : Buff {

	protected override void BuffStart ()
	{
		targetUnit.blockRateBuff += effectValues[0];
	}
	
	protected override void BuffEnd ()
	{
		targetUnit.blockRateBuff -= effectValues[0];
	}
	
}
