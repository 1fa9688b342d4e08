/*
 * Extends BingFengShu. At the skill frame, if the enemy group still lives, it selects targets and
 * gives each unit a chance at the buffs. It then damages each alive target and shows the start
 * effect on it. The whole sequence runs between beforeDamage and endDamage.
 */
using CsvParserBase;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

public class FengYinSkill : BingFengShu
{

	public override void ShowAttachSkillEffect(FightUnit targetUnit)
	{
        ShowTargetSkillStartEffect(targetUnit, targetUnit.myTransform);
	}

	public override void DoSkillFrame()
	{
		doDamageAndBuff();
		base.DoSkillFrame();
	}

	public override void doDamageAndBuff()
	{
        // The early return comes before beforeDamage, so nothing is added that endDamage would
        // need to undo.
        if (!attacker.fightGroup.targetGroup.IsLive())
        {
            return;
        }
        List<FightUnit> targets = TargetsSelectorUtil.GetTargets(
				attackActionData.targetSelectType,
				attacker,
				attackActionData.range,
				attackActionData.targetCount);
		beforeDamage();
		// Buffs are applied before the damage loop, so a unit still receives them even if the
		// damage then leaves it without HP.
		AddBuffs(targets);
		foreach(FightUnit target in targets) {
            if (FightRuleUtil.CheckFightUnitAlive(target)) {
                FightRuleUtil.SkillAttackDamage(attacker, target);
                ShowAttachSkillEffect(target);
            }
		}
		endDamage();
	}
	public override void AddBuffs(List<FightUnit> fightUnits)
	{
		foreach (FightUnit fightUnit in fightUnits)
		{
            // Units whose attribute id is 40 or 41 never receive these buffs.
            if (fightUnit.fightUnitAttribute.id >= 40 && fightUnit.fightUnitAttribute.id <= 41)
            {
                continue;
            }
            // effectValues[1] is the chance for each unit; with 0.3, any roll above 0.3 skips the
            // unit, so about 30 percent of units get buffs. All of a unit's buffs share one roll.
            if(Random.Range(0f,1f) > float.Parse(attackActionData.effectValues[1], CultureInfo.InvariantCulture))
            {
                continue;
            }
			for (int i = 0; i < attackActionData.buffIds.Length; i++)
			{
				int buffId = attackActionData.buffIds[i];
				// A zero id marks an empty buff slot.
				if (buffId == 0)
					continue;
				BuffData buffData = Singleton<ResourcesManager>.GetInstance().buffDatas[buffId][attackActionData.level];
				// A unit that passes CheckFightUnitAlive gets every buff. A unit that only has HP
				// still gets buffs that are self-targeted and not dispersible.
				if(FightRuleUtil.CheckFightUnitHasHp(fightUnit) && buffData.buffTargetType == BuffTargetType.SELF && buffData.disperse == Disperse.False)
				{
                    Util.AddBuffEffects(attackActionData.targetEffect, fightUnit.headEffectGameObject.transform);
                    Util.AddBuffEffects(attackActionData.userEffect, attacker.headEffectGameObject.transform);
					Singleton<BuffManager>.GetInstance().AddNewBuff(fightUnit,attacker, buffData);
				}
				else  if (FightRuleUtil.CheckFightUnitAlive(fightUnit))
				{
                    Util.AddBuffEffects(attackActionData.targetEffect, fightUnit.headEffectGameObject.transform);
                    Util.AddBuffEffects(attackActionData.userEffect, attacker.headEffectGameObject.transform);
					Singleton<BuffManager>.GetInstance().AddNewBuff(fightUnit,attacker, buffData);
				}
			}
		}
	}
}
