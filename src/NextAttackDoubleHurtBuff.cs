/*
 * Raises the target's damage rate by effectValues[0] until its first normal attack hit, which
 * clears the buff and removes the bonus.
 */
using UnityEngine;

public class NextAttackDoubleHurtBuff : Buff
{
	protected override void BuffStart()
	{
		targetUnit.OnNoramlAttackHit += OnAttackDoubleHurt;
        targetUnit.damageRateBuff += effectValues[0];
    }

	protected override void BuffEnd()
	{
		targetUnit.OnNoramlAttackHit -= OnAttackDoubleHurt;
        targetUnit.damageRateBuff -= effectValues[0];
    }

	private void OnAttackDoubleHurt(params object[] objs)
	{
		ClearBuff();
	}
}
