/*
 * Raises the max HP rate by effectValues[0]. It also adds that share of MaxHP, read before the
 * raise, to FrameIncrementHp.
 */
using UnityEngine;

public class AddMaxHpBuff : Buff {
	
	protected override void BuffStart ()
	{
		this.targetUnit.FrameIncrementHp += (int)(effectValues[0]*targetUnit.MaxHP);
		this.targetUnit.maxHpRateBuff += effectValues[0];
	}
	
	protected override void BuffEnd ()
	{
		this.targetUnit.maxHpRateBuff -= effectValues[0];
	}
}
