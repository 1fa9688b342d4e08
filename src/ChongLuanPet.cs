/*
 * Summons units on a timer. Every attackTime seconds, Update spawns a ChongLuan effect at the
 * pet's position. When that effect's animation finishes, a monster with callId and level joins the
 * parent unit's group, marked as a Call-type child with passive skills and the lasting buffs.
 * After MAXCount spawns the pet destroys itself, so the default of 3 gives three summons roughly
 * 3, 6 and 9 seconds after it appears.
 */
using UnityEngine;

public class ChongLuanPet : MonoBehaviour
{
	public float bingbaoDamageRate;
	
	public float shandianDamageRate;

	public FightUnit fartherFightUnit;

	public int callId;

	float dt;

	public int level;

	int count;

	public int MAXCount = 3;

	public float attackTime = 3;

	void Update()
	{
		dt+=Time.deltaTime;
		if(dt>=attackTime)
		{
			// Resetting to zero rather than subtracting drops any leftover time, so each attack
			// waits a full attackTime.
			dt = 0;
			attack();
		}
	}

	void attack()
	{
		if(count<MAXCount)
		{
			chanluan();
			count++;
			if(count>=MAXCount)
				Destroy(gameObject);
		}
	}

	void chanluan()
	{
		GameObject go = ResourcesManager.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_ChongLuan");
		go.transform.parent = transform.parent;
		go.transform.localPosition = transform.localPosition;

		tk2dSpriteAnimator spriteAnimator = go.GetComponent<tk2dSpriteAnimator>();
		// The summon is created only when the effect animation ends, so it appears after the
		// effect plays and not at the tick itself.
		spriteAnimator.AnimationCompleted = (sprite1, clip1) =>
		{
			Util.SafeDestroy(sprite1.gameObject, 0f);
			Vector3 pos = go.transform.localPosition;
			pos.z--;
			FightManager.GetInstance().AddMonsterAndBoss(callId, level, fartherFightUnit.fightGroup.group == FightGroup.GroupType.Enemy, pos, 1, 1, false, 1);
			// Takes the group's last unit as the new summon, which holds only while the add call
			// appends to this list.
			FightUnit fu = fartherFightUnit.fightGroup.fightUnits[fartherFightUnit.fightGroup.fightUnits.Count - 1];
			fu.InitPassiveSkill();
			fu.fightUnitAttribute.armyType = ArmyType.Call;
			// Creates the child list on first use so that later summons add to the same list.
			if(fartherFightUnit.chidlFightUnits==null)
			{
				fartherFightUnit.chidlFightUnits = new System.Collections.Generic.List<FightUnit>();
			}
			fartherFightUnit.chidlFightUnits.Add(fu);
			fu.fartherFightUnit = fartherFightUnit;
			BuffManager.GetInstance().AddOtherNoClearBuffs(fu);
		};
	}
}
