/*
 * On each attach callback, with chance effectValues[0], asks BuffManager to add the buff data
 * indexed by effectValues[1] and this buff's level, passing the target's current target and the
 * target.
 */
using UnityEngine;

public class AttackAttachBuff : LiZhua{

	protected override void OnAttachBuff(params object[] objs)
	{
		// Random.Range(0, 100) draws 0 to 99, so a value of 0.3 passes for draws 0 to 30, which is
		// 31 chances in 100.
		if(effectValues[0]*100>= UnityEngine.Random.Range(0, 100))
		{
			Singleton<BuffManager>.GetInstance().AddNewBuff(
				targetUnit.targetUnit, 
				targetUnit, 
				Singleton<ResourcesManager>.GetInstance().buffDatas[(int)effectValues[1]][this.buffData.level]);
		}
	}
}
