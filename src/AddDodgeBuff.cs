/*
 * Adds effectValues[0] to the target's dodge rate buff, and removes it on end.
 */
using UnityEngine;

public class AddDodgeBuff : Buff {

	protected override void BuffStart ()
	{
		targetUnit.dodgeRateBuff += effectValues[0];
	}
	
	protected override void BuffEnd ()
	{
		targetUnit.dodgeRateBuff -= effectValues[0];
	}
}
