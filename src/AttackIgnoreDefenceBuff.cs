/*
 * Both hooks are empty, so applying this buff changes no unit stats.
 */
using UnityEngine;

public class AttackIgnoreDefenceBuff : Buff {

	protected override void BuffStart ()
	{
	}
	
	protected override void BuffEnd ()
	{
	}
}
