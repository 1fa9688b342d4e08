/*
 * Adds effectValues[0] to the target's critical rate buff, and subtracts it again on end.
 */
using UnityEngine;

public class AddCriticalBuff : Buff {
	
	protected override void BuffStart ()
	{
		this.targetUnit.criticalRateBuff += effectValues[0];
	}
	
	protected override void BuffEnd ()
	{
		this.targetUnit.criticalRateBuff -= effectValues[0];
	}
	
}
