/*
 * On entry it starts a coroutine on the FightManager singleton that waits one frame and then fires
 * attack action 0. Subclasses override aciton to fire a different action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FightWuYunZhaoHuanState : State<FightUnit>
{
	
	public override void Enter(FightUnit target)
	{
		Singleton<FightManager>.GetInstance().StartCoroutine(aciton());
	}

	public override void Execute(FightUnit target)
	{
	}



	public override void Exit(FightUnit target)
	{
	}
	public virtual IEnumerator aciton()
	{
		yield return null;
		// Reads the target field, which the state machine sets just before Enter.
		target.DoAttackAction (0);
	}
}
