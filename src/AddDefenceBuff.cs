/*
 * Stacks defence rate on the target: each start adds effectValues[0], up to effectValues[1]
 * stacks.
 */
using UnityEngine;

public class AddDefenceBuff : Buff {

	int	count = 0;
	float totalRate = 0;
	protected override void BuffStart ()
	{
		if (count < effectValues[1]) {
			count ++;		
			totalRate += effectValues[0];			
			targetUnit.defenceRateBuff += effectValues[0];
		}
	}
	
	protected override void BuffEnd ()
	{
		// Removes every stack at once; for example, three stacks of 0.1 take off 0.3.
		targetUnit.defenceRateBuff -= totalRate;
	}
}
