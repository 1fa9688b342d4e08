/*
 * Behaves like FightWuYunZhaoHuanState: one frame after entry it fires attack action 0.
 */
using UnityEngine;
using System.Collections;

public class FightMuChaoState : FightWuYunZhaoHuanState
{

	public override IEnumerator aciton()
	{
		yield return null;
		target.DoAttackAction (0);
	}
   

}
