/*
 * Increments NoBeCriticalStateCount while active, and decrements it on end; a counter lets
 * overlapping buffs stack.
 */
using UnityEngine;

public class CanNotBeCriticalBuff : Buff {

	protected override void BuffStart ()
	{
		targetUnit.NoBeCriticalStateCount +=1;
	}
	
	protected override void BuffEnd ()
	{
		targetUnit.NoBeCriticalStateCount -=1;
	}
}
