/*
 * Adds effectValues[0] to the target's attack power rate buff. The empty constructor adds nothing
 * to this, and end subtracts the value again.
 */
using UnityEngine;

public class AddPhysicalAttackBuff : Buff {

	public AddPhysicalAttackBuff()
	{		
	}

	protected override void BuffStart ()
	{
		targetUnit.attackPowerRateBuff += effectValues[0];
	}
	
	protected override void BuffEnd ()
	{
		targetUnit.attackPowerRateBuff -= effectValues[0];
	}
}
