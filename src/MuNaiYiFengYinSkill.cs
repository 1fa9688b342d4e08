/*
 * Seals a target with buffs, and skips the seal while the last sealed target still carries a
 * FengYinBuff.
 */
using UnityEngine;
using System.Collections.Generic;

public class MuNaiYiFengYinSkill : IAttack
{
	private FightUnit targetUnit;
	public override void StartAttack ()
	{
		// targetUnit is kept between uses. If it still exists and has FengYinBuff, the attacker
		// moves straight on to its next action.
		if(targetUnit && targetUnit.GetComponent<FengYinBuff>())
		{
			attacker.StartAttackAction();
		}
		else
		{
			List<FightUnit> fightUnits = TargetsSelectorUtil.GetTargets(attackActionData.targetSelectType, attacker, attackActionData.range, attackActionData.targetCount);
			AddBuffs(fightUnits);
			// This needs at least one selected target, because it remembers the first one for the
			// next check.
			targetUnit = fightUnits[0];
		}
	}
}
