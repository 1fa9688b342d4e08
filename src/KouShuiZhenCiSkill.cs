/*
 * Fires one homing missile at each live target on the skill frame, and shows a start effect on the
 * attacker on the effect frame. If the target selector returns nobody, every unit of the enemy
 * group becomes a target. Each missile carries the attacker, its own target, the end effect and a
 * damage rate parsed from the first effect value.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class KouShuiZhenCiSkill : ActionSkill {
	public override void DoSkillFrame()
	{
		// The method stops at once if the enemy group is not live, so no missiles are created.
		if(!attacker.fightGroup.targetGroup.IsLive()) return;
		List<FightUnit> fightUnits = TargetsSelectorUtil.GetTargets(attackActionData.targetSelectType, attacker, attackActionData.range, attackActionData.targetCount);
		List<FightUnit> targets = null;
		// An empty selection falls back to the whole target group. Dead units in it are then
		// skipped by the alive check below.
		if(fightUnits.Count > 0)
		{
			targets = fightUnits;
		}
		else
		{
			targets = attacker.fightGroup.targetGroup.fightUnits;
		}
		foreach(FightUnit fightUnit in targets)
		{
			if(FightRuleUtil.CheckFightUnitAlive(fightUnit))
			{
				GameObject effect = ResourcesManager.GetInstance().CreatePrefab(Define.AttackEffects_Path + attackActionData.targetEffect);
				// The missile spawns at the attacker's missile bone, then is moved under the
				// attacker's parent so it flies on its own.
				effect.transform.parent = attacker.myTransform.FindChild(Define.MissileBone).gameObject.transform;
				// z is +1 when the prefab's world y rotation is above 0 and -1 otherwise.
				effect.transform.localPosition = new Vector3(0, 0, effect.transform.eulerAngles.y > 0 ? 1 : -1);
				effect.transform.parent = attacker.myTransform.parent;
				MissileBase missileBase = effect.AddComponent<MissileBase>();
				// The integer Random.Range excludes its upper bound, so the arc height is
				// MissileHigh plus an offset from -50 to 99.
				missileBase.high = Define.MissileHigh + UnityEngine.Random.Range(-50, 100);
				missileBase.sourcesFightUnit = attacker;
				missileBase.targetFightUnit = fightUnit;
				missileBase.endEffect = attackActionData.endEffect;
				// The parse uses the invariant culture, so "1.5" always reads as 1.5 whatever the
				// device locale.
				missileBase.damageRate = float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
			}
		}
	}

	public override void DoEffectFrame()
	{
		ShowTargetSkillStartEffect(attacker, attacker.attackEffectGameObject.transform);
		base.DoEffectFrame();
	}
}
