/*
 * Adds effectValues[0] to the target's attack speed rate buff, and subtracts it on end.
 */
using UnityEngine;

public class AttackSpeedUpBuff : Buff {
	
	
	protected override void BuffStart ()
	{
		targetUnit.attackSpeedRateBuff += effectValues[0];
	}
	
	protected override void BuffEnd ()
	{
		targetUnit.attackSpeedRateBuff -= effectValues[0];
	}
}
