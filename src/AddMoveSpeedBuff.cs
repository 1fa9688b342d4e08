/*
 * Adds effectValues[0] to the target's move speed rate buff, and subtracts it on end.
 */
using UnityEngine;

public class AddMoveSpeedBuff : Buff {
	
	protected override void BuffStart ()
	{
		this.targetUnit.moveSpeedRateBuff += effectValues[0];
	}
	
	protected override void BuffEnd ()
	{
		this.targetUnit.moveSpeedRateBuff -= effectValues[0];
	}
	
}
