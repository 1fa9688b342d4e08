/*
 * Brings back one dead ally with part of its max HP. StartAttack skips the skill when there is no
 * one to revive, or when a PvP use limit is reached, and otherwise counts the use. DoSkillFrame
 * revives a unit and sets its HP from the first effect value.
 */
using UnityEngine;
using System.Globalization;

public class ReviveSkill : ActionSkill {
	public override void StartAttack ()
	{
		// With no dead units, the attacker moves on to its next action instead of casting.
		if(attacker.fightGroup.deadFightUnits.Count<=0){
			attacker.StartAttackAction ();
			return;
		}
		// The cap in the second effect value applies only in PvP. For example, with "2" the third
		// attempt is skipped.
		if (Define.is_pvp_fighting && attacker.fightUnitAttribute.skill_limit>=int.Parse (attackActionData.effectValues [1])) {
			attacker.StartAttackAction ();
			return;
		}
		// The use is counted before the cast starts, in PvE as well as PvP.
		attacker.fightUnitAttribute.skill_limit++;
		base.StartAttack ();
	}

	public override void DoSkillFrame ()
	{
		// Which dead unit comes back is decided by the group's ReviveFightUnit.
		FightUnit fightUnit = attacker.fightGroup.ReviveFightUnit();
		ShowTargetSkillTargetEffect(fightUnit, fightUnit.headEffectGameObject.transform);
		// The HP is MaxHP times the first effect value, rounded. For example, MaxHP 1000 and "0.3"
		// give 300 HP.
		fightUnit.currentHp = Mathf.RoundToInt(fightUnit.MaxHP * float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture));
		base.DoSkillFrame();
	}
}
