using UnityEngine;

/// <summary>
/// Blocks skill use through UnAbleUseSkillCount, and releases the block on end.
/// </summary>
public class ChenMoBuff : Buff {

	protected override void BuffStart ()
	{
		targetUnit.UnAbleUseSkillCount +=1;
	}
	
	protected override void BuffEnd ()
	{
		targetUnit.UnAbleUseSkillCount -=1;
	}
}
