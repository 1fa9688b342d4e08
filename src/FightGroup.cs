using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One side of a battle. Units that die or are removed during a frame stay in fightUnits until
/// CheckDeadUnit, so callers may kill units while they walk the list.
/// </summary>
public class FightGroup
{
	public enum GroupType
	{
		Mine,
		Enemy,
		Player = Mine,
	}

	public static class Group
	{
		public const GroupType Group_Alliance = GroupType.Mine;
	}

	public GroupType group;
	public FightGroup targetGroup;
	public Vector3[] pos;
	public int core_creature;
	public List<FightUnit> fightUnits = new List<FightUnit>();
	public List<FightUnit> deadFightUnits = new List<FightUnit>();
	public List<FightUnit> fightUnitsSortByHP = new List<FightUnit>();
	private List<FightUnit> farAttackFightUnits = new List<FightUnit>();
	private List<FightUnit> deleteFightUnits = new List<FightUnit>();
	private List<FightUnit> killedFightUnits = new List<FightUnit>();

	public virtual void init()
	{
	}

	/// <summary>
	/// The living unit nearest the enemy side: the player's group faces right, the enemy left.
	/// </summary>
	public FightUnit FirstUnit
	{
		get { return GetEdgeUnit(group == GroupType.Mine); }
	}

	public FightUnit LastUnit
	{
		get { return GetEdgeUnit(group != GroupType.Mine); }
	}

	private FightUnit GetEdgeUnit(bool rightmost)
	{
		FightUnit result = null;
		foreach (FightUnit unit in fightUnits)
		{
			if (!FightRuleUtil.CheckFightUnitHasHp(unit)) continue;
			float x = unit.myTransform.localPosition.x;
			if (result == null || (rightmost ? x > result.myTransform.localPosition.x : x < result.myTransform.localPosition.x))
			{
				result = unit;
			}
		}
		return result;
	}

	public FightUnit GetRandomFightUnit
	{
		get
		{
			List<FightUnit> alive = fightUnits.FindAll(FightRuleUtil.CheckFightUnitAlive);
			return alive.Count == 0 ? null : alive[Random.Range(0, alive.Count)];
		}
	}

	public FightUnit GetHpMinUnit
	{
		get
		{
			ResortByHP();
			return fightUnitsSortByHP.Count == 0 ? null : fightUnitsSortByHP[0];
		}
	}

	public FightUnit GetHpMaxUnit
	{
		get
		{
			ResortByHP();
			return fightUnitsSortByHP.Count == 0 ? null : fightUnitsSortByHP[fightUnitsSortByHP.Count - 1];
		}
	}

	/// <summary>
	/// Mean position of the living units.
	/// </summary>
	public Vector3 Center
	{
		get
		{
			Vector3 sum = Vector3.zero;
			int count = 0;
			foreach (FightUnit unit in fightUnits)
			{
				if (!FightRuleUtil.CheckFightUnitHasHp(unit)) continue;
				sum += unit.myTransform.localPosition;
				count++;
			}
			return count == 0 ? sum : sum / count;
		}
	}

	/// <summary>
	/// True while the group has a unit that can still be targeted.
	/// </summary>
	public bool IsLive()
	{
		return fightUnits.Exists(FightRuleUtil.CheckFightUnitAlive);
	}

	public bool CheckIsAllDead()
	{
		return !fightUnits.Exists(FightRuleUtil.CheckFightUnitHasHp);
	}

	public List<FightUnit> GetFarAttackFightUnits()
	{
		farAttackFightUnits.Clear();
		foreach (FightUnit unit in fightUnits)
		{
			if (FightRuleUtil.CheckFightUnitHasHp(unit) && unit.fightUnitAttribute.attackRangeType != AttackRangeType.Near)
			{
				farAttackFightUnits.Add(unit);
			}
		}
		return farAttackFightUnits;
	}

	/// <summary>
	/// Refills fightUnitsSortByHP with the living units, lowest HP first.
	/// </summary>
	public void ResortByHP()
	{
		fightUnitsSortByHP = fightUnits.FindAll(FightRuleUtil.CheckFightUnitHasHp);
		fightUnitsSortByHP.Sort((u1, u2) => u1.currentHp.CompareTo(u2.currentHp));
	}

	/// <summary>
	/// Brings back the unit that died last; the caller sets its HP.
	/// </summary>
	public FightUnit ReviveFightUnit()
	{
		if (deadFightUnits.Count == 0) return null;
		FightUnit unit = deadFightUnits[deadFightUnits.Count - 1];
		deadFightUnits.RemoveAt(deadFightUnits.Count - 1);
		unit.Revive();
		fightUnits.Add(unit);
		return unit;
	}

	/// <summary>
	/// Kills the unit at once; it leaves fightUnits at the next CheckDeadUnit.
	/// </summary>
	public void DoDead(FightUnit fightUnit)
	{
		if (killedFightUnits.Contains(fightUnit) || deadFightUnits.Contains(fightUnit)) return;
		killedFightUnits.Add(fightUnit);
		fightUnit.DoDead();
	}

	public void PushDeleteFightUnit(FightUnit fightUnit)
	{
		if (!deleteFightUnits.Contains(fightUnit))
		{
			deleteFightUnits.Add(fightUnit);
		}
	}

	/// <summary>
	/// Applies this frame's HP changes, then moves the units that died to deadFightUnits, dropping
	/// damage still pending on them. A unit whose OnBeforeBeKilled answers false (rebirth) stays.
	/// </summary>
	public void CheckDeadUnit()
	{
		foreach (FightUnit unit in deleteFightUnits)
		{
			fightUnits.Remove(unit);
		}
		deleteFightUnits.Clear();

		for (int i = 0; i < fightUnits.Count; i++)
		{
			FightUnit unit = fightUnits[i];
			if (unit == null) continue;
			if (!killedFightUnits.Contains(unit))
			{
				unit.DealHp();
				if (!unit.IsDead() || (unit.OnBeforeBeKilled != null && !unit.OnBeforeBeKilled()))
				{
					continue;
				}
				unit.DoDead();
			}
			unit.FrameIncrementHp = 0;
			fightUnits.RemoveAt(i--);
			deadFightUnits.Add(unit);
		}
		killedFightUnits.Clear();
	}

	/// <summary>
	/// Hands every unit, living or dead, to the caller's cleanup list and moves it off screen.
	/// </summary>
	public void destroy_all_unit(List<FightUnit> list)
	{
		foreach (FightUnit unit in fightUnits)
		{
			unit.transform.Translate(-10000f, 10000f, 10000f);
			list.Add(unit);
		}
		foreach (FightUnit unit in deadFightUnits)
		{
			unit.transform.Translate(-10000f, 10000f, 10000f);
			list.Add(unit);
		}
		fightUnits.Clear();
		deadFightUnits.Clear();
		deleteFightUnits.Clear();
		killedFightUnits.Clear();
	}

	public void updatePos()
	{
		foreach (FightUnit unit in fightUnits)
		{
			unit.updatePos();
		}
	}

	/// <summary>
	/// Runs each unit's frame; units added meanwhile (summons) start on the next frame.
	/// </summary>
	public void OnUpdate()
	{
		foreach (FightUnit unit in new List<FightUnit>(fightUnits))
		{
			unit.OnUpdate();
		}
	}
}
