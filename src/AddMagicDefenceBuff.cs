/*
 * Adds effectValues[0] to the target's magic defence rate buff, and subtracts it on end.
 */
using UnityEngine;

public class AddMagicDefenceBuff : Buff {

	protected override void BuffStart ()
	{
		targetUnit.magicDefenceRateBuff += effectValues[0];
	}
	protected override void BuffEnd ()
	{
		targetUnit.magicDefenceRateBuff -= effectValues[0];
	}
}
