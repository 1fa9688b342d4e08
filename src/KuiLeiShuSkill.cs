/*
 * Applies this skill's buffs to the selected targets, but only when the first target's id is below
 * the boss id threshold.
 */
using System.Collections.Generic;

public class KuiLeiShuSkill : ActionSkill
{
	public override void DoSkillFrame()
	{
		List<FightUnit> fightUnits = TargetsSelectorUtil.GetTargets(attackActionData.targetSelectType, attacker, attackActionData.range, attackActionData.targetCount);
		// Only the first target's id is checked. If it passes, all selected targets get the buffs,
		// including any later ones.
		if(fightUnits.Count > 0 && fightUnits[0].fightUnitAttribute.id < Define.boss_start)
		{
			AddBuffs(fightUnits);
		}
		base.DoSkillFrame();
	}
}
