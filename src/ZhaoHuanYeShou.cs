/*
 * Summons one creature per cast while the attacker's living children stay below the skill's target
 * count. StartAttack decides whether to summon and picks the creature id, and Call places it
 * beside the attacker, scales it by god and totem buffs matching its tag, and links it as the
 * attacker's child.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class ZhaoHuanYeShou : ActionSkill {
	public int indexPos = 0;
	public float[] dxs = new float[] { -30, -20, -10, 10, 20, 30 };

	public int totalCount = 0;
	public List<FightUnit> fightUnits;

	int call_index;

	public override void StartAttack(){
		fightUnits = attacker.chidlFightUnits;
		if (fightUnits == null) {
			fightUnits = new List<FightUnit> ();
		}

		totalCount = attackActionData.targetCount;

		List<int> idList = new List<int> ();
		foreach (FightUnit i in fightUnits) {
			if (i != null && !i.IsDead()) {
				idList.Add (i.fightUnitAttribute.id);
			}
		}
		// At the cap, or when the single living child is already the configured creature, a plain
		// attack runs instead of the skill.
		if (idList.Count >= totalCount) {
			attacker.StartAttackAction ();
			return;
		} else if (idList.Count == 1) {
			if (idList [0] == int.Parse(attackActionData.effectValues[0])) {
				attacker.StartAttackAction ();
				return;
			}
			call_index = int.Parse(attackActionData.effectValues[0]);
		} else {
			call_index = int.Parse(attackActionData.effectValues[0]);
		}

		base.StartAttack ();
	}

	public override void DoEffectFrame(){
		ShowTargetSkillStartEffect (attacker,attacker.attackEffectGameObject.transform);
		base.DoEffectFrame ();
	}

	public override void DoSkillFrame () {
		Call ();
		base.DoSkillFrame ();
	}

	protected void Call() {
		Vector3 pos = attacker.myTransform.localPosition;
		float dy = pos.y;
		// x cycles through dxs, wrapping after the sixth offset at the end of Call.
		Vector3 p = new Vector3(attacker.myTransform.localPosition.x+dxs [indexPos++] , dy, attacker.myTransform.localPosition.z);

		int index = call_index;
		int level = attackActionData.level;
		float attack_coef = 1f;
		float life_coef = 1f;
		bool t_play_ani = false;
		int tskillLv = 1;

		// Only the first matching tag among Beast, Undead and Element applies; other creatures
		// keep coefficients of 1, no animation flag and skill level 1.
		if (Base_Data.creature [index].has_tag (Define.Tag_type.Beast)) {
			if (attacker.fightUnitAttribute.god_and_totem_buff.ContainsKey (20)) {
				// The buff value is a percent applied to both life and attack, e.g. 25 gives 1.25.
				life_coef = 1f + attacker.fightUnitAttribute.god_and_totem_buff [20] / 100f;
				attack_coef = life_coef;
			}
			t_play_ani = true;
			// Summon skill level comes from the attacker's third skill level entry, or 0 when
			// fewer than three exist.
			if (attacker.fightUnitAttribute.skill_level_list.Count >= 3) {
				tskillLv = attacker.fightUnitAttribute.skill_level_list [2];
			} else {
				tskillLv = 0;
			}
		} else if (Base_Data.creature [index].has_tag (Define.Tag_type.Undead)) {
			if (attacker.fightUnitAttribute.god_and_totem_buff.ContainsKey (21)) {
				life_coef = 1f + attacker.fightUnitAttribute.god_and_totem_buff [21] / 100f;
				attack_coef = life_coef;
			}
			t_play_ani = true;
			if (attacker.fightUnitAttribute.skill_level_list.Count >= 3) {
				tskillLv = attacker.fightUnitAttribute.skill_level_list [2];
			} else {
				tskillLv = 0;
			}
		} else if (Base_Data.creature [index].has_tag (Define.Tag_type.Element)) {
			if (attacker.fightUnitAttribute.god_and_totem_buff.ContainsKey (22)) {
				life_coef = 1f + attacker.fightUnitAttribute.god_and_totem_buff [22] / 100f;
				attack_coef = life_coef;
			}
			t_play_ani = true;
			if (attacker.fightUnitAttribute.skill_level_list.Count >= 3) {
				tskillLv = attacker.fightUnitAttribute.skill_level_list [2];
			} else {
				tskillLv = 0;
			}
		}

		Singleton<FightManager>.GetInstance().AddMonsterAndBoss(index, level
			, attacker.fightGroup.group == FightGroup.GroupType.Enemy, p, attack_coef, life_coef, t_play_ani, tskillLv);

		// Relies on the new unit being appended last in the attacker's group list.
		FightUnit fightUnit = attacker.fightGroup.fightUnits[attacker.fightGroup.fightUnits.Count-1];
		fightUnit.InitPassiveSkill ();
		fightUnit.fightUnitAttribute.armyType = ArmyType.Call;
		if (attacker.chidlFightUnits == null) {
			attacker.chidlFightUnits = new List<FightUnit> ();
		}
		attacker.chidlFightUnits.Add (fightUnit);
		fightUnit.fartherFightUnit = attacker;
		Singleton<BuffManager>.GetInstance().AddOtherNoClearBuffs (fightUnit);

		if (indexPos == dxs.Length) {
			indexPos = 0;
		}
	}
}
