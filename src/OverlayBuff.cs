/*
 * Applies each buff id in effectValues[1..] to the target effectValues[0] times at this level,
 * then clears itself at once; effectValues of 2, 5, 7 add buffs 5, 7, 5, 7.
 */
using UnityEngine;

public class OverlayBuff : Buff
{
	protected override void BuffStart()
	{
		for (int i = 0; i < effectValues[0]; i++)
		{
			for (int j = 1; j < effectValues.Length; j++)
			{
                Singleton<BuffManager>.GetInstance().AddNewBuff(targetUnit, sourceUnit, Singleton<ResourcesManager>.GetInstance().buffDatas[(int)effectValues[j]][buffData.level]);
            }
		}
		ClearBuff();
	}
}
