using UnityEngine;

/// <summary>
/// Changes the attack speed and move speed rates by the same effectValues[0], so -0.3 slows both.
/// End reverts both.
/// </summary>
public class ChiHuanBuff : Buff {
		
	protected override void BuffStart ()
	{
		targetUnit.attackSpeedRateBuff += effectValues[0];
		targetUnit.moveSpeedRateBuff +=effectValues[0];
	}
	
	protected override void BuffEnd ()
	{
		targetUnit.attackSpeedRateBuff -= effectValues[0];
		targetUnit.moveSpeedRateBuff -=effectValues[0];
	}
}
