/*
 * Summons minions up to a cap around the attacker: StartAttack counts living children and decides
 * how many to add, and DoSkillFrame spawns, buffs and links them to the attacker.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class ZhaoHuanWenZi : ActionSkill {
	private int indexPos = 0;
	private float[] dxs = new float[] { -120,-80,-40,0,40 ,80};
	public int totalCount = 0;
	int perCount = 0;
	List<FightUnit> fightUnits;

	public override void StartAttack(){
		perCount = int.Parse(attackActionData.effectValues[1]);
		fightUnits = attacker.chidlFightUnits;
		if (fightUnits == null) {
			fightUnits = new List<FightUnit> ();
		}
		totalCount = attackActionData.targetCount;
		int idListCount = 0;
		foreach (FightUnit i in fightUnits) {
			if (i != null && !i.IsDead ()) {
				idListCount += 1;
			}
		}
		// At the cap a plain attack runs instead; otherwise up to five more are added, e.g. cap 8
		// with 5 alive gives 3.
		if (idListCount >= totalCount) {
			attacker.StartAttackAction ();
			return;
		} else {
			perCount = Mathf.Min (5, totalCount - idListCount);
		}
		base.StartAttack ();
	}

	public override void DoEffectFrame() {
		ShowTargetSkillStartEffect (attacker,attacker.attackEffectGameObject.transform);
		base.DoEffectFrame ();
	}

	public override void DoSkillFrame() {
		if (attacker.chidlFightUnits == null) {
			attacker.chidlFightUnits = new List<FightUnit> ();
		}
		for (int i = 0; i < perCount; i++) {
			Vector3 pos = attacker.myTransform.localPosition;
			float dy = pos.y;
			// x cycles through six offsets from -120 to 80; y gets a random lift between -10 and
			// 50.
			Vector3 p = new Vector3(attacker.myTransform.localPosition.x+dxs [indexPos++] ,dy + Util.Random(-10,50) ,attacker.myTransform.localPosition.z);
			Singleton<FightManager>.GetInstance().AddMonsterAndBoss(int.Parse(attackActionData.effectValues[0]),attackActionData.level,attacker.fightGroup.group == FightGroup.GroupType.Enemy,p);
			FightUnit fightUnit = attacker.fightGroup.fightUnits[attacker.fightGroup.fightUnits.Count-1];
			// Each summon gets buff 134 at this skill's level before its passives start.
			Singleton<BuffManager>.GetInstance().AddNewBuff (fightUnit,attacker, Singleton<ResourcesManager>.GetInstance().buffDatas[134][attackActionData.level]);
			fightUnit.InitPassiveSkill ();
			fightUnit.fightUnitAttribute.armyType = ArmyType.Call;
			attacker.chidlFightUnits.Add (fightUnit);
			fightUnit.fartherFightUnit = attacker;

			// When the attacker had no child list at StartAttack, the local list is a separate one
			// and is updated too.
			if (fightUnits != attacker.chidlFightUnits) {
				fightUnits.Add (fightUnit);
			}
			Singleton<BuffManager>.GetInstance().AddOtherNoClearBuffs (fightUnit);
			if (indexPos == dxs.Length) {
				indexPos = 0;
			}
		}
		base.DoSkillFrame ();
	}
}
