/*
 * Variant of FightWuYunZhaoHuanState that fires attack action 1 instead of 0.
 */
using UnityEngine;
using System.Collections;

public class FightChaoNaiZouState : FightWuYunZhaoHuanState
{

	public override IEnumerator aciton()
	{
		yield return null;
		target.DoAttackAction (1);
	}

   
}
