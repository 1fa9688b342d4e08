/*
 * On the skill frame, fires one magic projectile from the attacker's missile bone at each live
 * selected target. Each projectile carries the process and end effects, a damage rate parsed from
 * the first effect value, and the full action data, and it is flagged as a skill effect.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class MoFaFeiDan : ActionSkill {

	public override void DoSkillFrame()
	{ 
		List<FightUnit> fightUnits = TargetsSelectorUtil.GetTargets(attackActionData.targetSelectType, attacker, attackActionData.range, attackActionData.targetCount);
		foreach(FightUnit fightUnit in fightUnits)
		{
			// Projectiles are made only when startEffect is set. Otherwise the loop does nothing
			// and only base runs.
			if(FightRuleUtil.CheckFightUnitAlive(fightUnit) && !string.IsNullOrEmpty(attackActionData.startEffect))
			{
				// The prefab is loaded from the skill-effects folder, unlike the attack versions,
				// which use AttackEffects_Path.
				GameObject effect = ResourcesManager.GetInstance().CreatePrefab(Define.SkillEffects_Path + attackActionData.startEffect);
				effect.transform.parent = attacker.myTransform.FindChild(Define.MissileBone).transform;
				effect.transform.localPosition = new Vector3(0, 0, effect.transform.eulerAngles.y > 0 ? 1 : -1);
				effect.transform.parent = attacker.myTransform.parent;
				MoFaFeiDanMissileBase effectInstance = effect.AddComponent<MoFaFeiDanMissileBase>();
				effectInstance.sourcesFightUnit = attacker;
				effectInstance.targetFightUnit = fightUnit;
				effectInstance.endEffect = attackActionData.endEffect;
				effectInstance.processEffect = attackActionData.processEffect;
				// For example, "1.2" gives damageRate 1.2 whatever the device locale.
				effectInstance.damageRate = float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
				// This marks the projectile as coming from a skill. The MissileLine MoFa attacks
				// set it to false.
				effectInstance.isSkillEffect = true;
				effectInstance.attackActionData = attackActionData;
			}
		}
		base.DoSkillFrame();
	}
}
