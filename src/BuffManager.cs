/*
 * Tracks buffs on fight units and runs their per-frame updates. Undispellable buffs that bind to a
 * unit are registered by buff id and level against each unit that grants them. When a granting
 * unit dies, ResetNoClearAllBuffs can then hand the buff to another granter, drop it to the
 * highest remaining level, or clear it from the units it affected. AddNewBuff attaches a buff as a
 * component found by type name and adds it to the list that OnUpdate drives. Removal goes through
 * PushToDelete and takes effect only in OnDoCheckout.
 */
using UnityEngine;
using System.Collections.Generic;
using Capstones.UnityExtension;

public class BuffManager:Singleton<BuffManager>
{
	/// <summary>
	/// Per side, maps buff id to level to the units currently granting that buff. Nothing checks
	/// for duplicates, so a repeated grant lists the same unit twice.
	/// </summary>
	private Dictionary<int,Dictionary<int,List<FightUnit>>> MineNoClearBuffDictionary=new Dictionary<int,Dictionary<int,List<FightUnit>>>();
	private Dictionary<int,Dictionary<int,List<FightUnit>>> EnemyNoClearBuffDictionary=new Dictionary<int,Dictionary<int,List<FightUnit>>>();

	/// <summary>
	/// Reverse index: for each granting unit, the id, level and data of every undispellable
	/// bind-unit buff it registered. ResetNoClearAllBuffs reads it back when that unit dies.
	/// </summary>
	private Dictionary<FightUnit,List<BuffStruct>> fightUnitBuffs=new Dictionary<FightUnit, List<BuffStruct>>();

	/// <summary>
	/// Buffs that OnUpdate updates every frame; entries leave only through OnDoCheckout.
	/// </summary>
	private List<Buff> buffList = new List<Buff>();
	/// <summary>
	/// Buffs waiting for removal; PushToDelete fills it and OnDoCheckout empties it.
	/// </summary>
	private List<Buff> deleteBuffList=new List<Buff>();
	/// <summary>
	/// Registers the attacker as a granter of each undispellable bind-unit buff in its attack
	/// action. Ids of 0 are empty slots and are skipped. Both the per-side map and fightUnitBuffs
	/// are updated, so ResetNoClearAllBuffs can undo the registration.
	/// </summary>
	public void AddNoClearAllBuffs(IAttack ia)
	{
		var dictionary=MineNoClearBuffDictionary;
		if (ia.attacker.fightGroup.group==FightGroup.GroupType.Enemy)//只添加本方的无法减少的buff
		{
			dictionary=EnemyNoClearBuffDictionary;
		}
		for (int i = 0; i < ia.attackActionData.buffIds.Length; i++) 
		{
			int buffId =ia.attackActionData.buffIds[i]; 
			if(buffId!=0)
			{
			// The buff data is looked up at the attack action's level, not at a level of the
			// buff's own. A missing id or level throws from the dictionary indexer.
			BuffData bd=Singleton<ResourcesManager>.GetInstance().buffDatas[buffId][ia.attackActionData.level];
				if(bd.disperse==DisperseType.DisperseType_Un && bd.buffTargetType==BuffTargetType.BuffTargetType_BindUnit)
				{
					if(dictionary .ContainsKey(buffId))//如果字典中包含这种buff的ID
					{
						if(dictionary[buffId].ContainsKey(bd.level))//如果已经有这种等级的buff
						{
							dictionary[buffId][bd.level].Add(ia.attacker);
						}
						else//如果没有这种等级的buff
						{
							var tempList=new List<FightUnit>();
							tempList.Add(ia.attacker);
							dictionary[buffId][bd.level]=tempList;
						}
					}
					else//如果字典中不包含这种ID
					{
						// First granter of this id: the level map and the unit list are created
						// together.
						var tempDictionary=new Dictionary<int,List<FightUnit>>();
						dictionary[buffId]=tempDictionary;
						var tempList=new List<FightUnit>();
						tempList.Add(ia.attacker);
						tempDictionary[bd.level]=tempList;
					}

					if(fightUnitBuffs.ContainsKey(ia.attacker))
					{
						fightUnitBuffs[ia.attacker].Add(new BuffStruct(){id=buffId,level=bd.level,myBuffData=bd});
					}
					else
					{
						var tempList=new List<BuffStruct>();
						tempList.Add(new BuffStruct(){id=buffId,level=bd.level,myBuffData=bd});
						fightUnitBuffs.Add(ia.attacker,tempList);//在Buff管理里记录所有该英雄上的不可驱散的群体性Buff
					}
				
				}
			}
		}
	}


	public void showBuffDetail()
	{
		
	}

	/// <summary>
	/// Gives a unit the undispellable bind-unit buffs already carried by the first unit of its
	/// group. Each buff keeps its source unit, and its data is reloaded by id and level. With an
	/// empty group nothing is added.
	/// </summary>
	public void AddOtherNoClearBuffs(FightUnit fightUnit)
	{
		var tempArr = fightUnit.fightGroup.fightUnits;
		if (tempArr.Count>0)
		{
			var firstUnit=tempArr[0];
			foreach (var iBuff in firstUnit.buffList) 
			{
				if(iBuff.buffData.buffTargetType==BuffTargetType.BuffTargetType_BindUnit&&iBuff.buffData.disperse==DisperseType.DisperseType_Un)
				{
					AddNewBuff(fightUnit, iBuff.sourceUnit, Singleton<ResourcesManager>.GetInstance().buffDatas[iBuff.buffData.id][iBuff.buffData.level]);
				}
			}
		}
	}
	/// <summary>
	/// For each buff the dying unit granted, the unit is removed as a granter at that level. If
	/// granters remain, the other affected units point their buff at the first remaining one. If
	/// none remain, that level is cleared from the affected units, and if other levels still have
	/// granters, the highest of them is applied from its first granter. The unit's records are
	/// dropped at the end.
	/// </summary>
	public void ResetNoClearAllBuffs(FightUnit fightUnit)//该单位死亡，Buff转移
	{
		if (!fightUnitBuffs.ContainsKey(fightUnit))//保险
		{
			return;
		}
	   var dictionary=MineNoClearBuffDictionary;
		bool isEnemy=(fightUnit.fightGroup.group == FightGroup.GroupType.Enemy);
		if (isEnemy) {
			dictionary=EnemyNoClearBuffDictionary;
		}


		foreach (var bs in fightUnitBuffs[fightUnit]) {
			var tempArr=dictionary[bs.id][bs.level];
			tempArr.Remove(fightUnit);
			Debug.Log("删除 "+fightUnit.name+"   : buffID:"+bs.id+"  buffLevel:"+bs.level+"     isEnemy:"+fightUnit.fightGroup.group);
			List<FightUnit> targetList;
			// Buffs of type Add affected the unit's own group; any other type affected the
			// opposing group.
			if (bs.myBuffData.buffType==BuffType.BuffType_Add) 
			{
			 targetList = fightUnit.fightGroup.fightUnits;
			} 
			else 
			{
			 targetList = fightUnit.fightGroup.targetGroup.fightUnits;
			}

			if (tempArr.Count <= 0) {
				dictionary[bs.id].Remove(bs.level);

				foreach (var newFightUnit in targetList) {
					if (newFightUnit != fightUnit) {
						newFightUnit.ClearBuff (bs.id, bs.level);
					}
				}

				if (dictionary[bs.id].Keys.Count <= 0) {
					dictionary.Remove (bs.id);
				}else {

					// Picks the highest remaining level. For example, with levels {1, 3} left
					// after level 2 emptied, maxLevel ends at 3.
					int maxLevel = 0;
					foreach (int level in dictionary[bs.id].Keys) {
						if (level >= maxLevel) {
							maxLevel = level;
						}
					}


					int selectLevel = maxLevel;
					foreach (var newFightUnit in targetList) {
						// Every unit in the target list, the dying unit included, gets the buff at
						// that level with its first granter as source. AddNewBuff's superposition
						// rules decide whether an existing copy is replaced or refreshed.
						Singleton<BuffManager>.GetInstance().AddNewBuff (newFightUnit, dictionary [bs.id] [selectLevel] [0], Singleton<ResourcesManager>.GetInstance ().buffDatas [bs.id] [selectLevel]);
					}
				}
			} else {
				// Granters remain at this level, so the buff stays and only its source moves to
				// the first remaining granter.
				foreach (var newFightUnit in targetList) {
					if (newFightUnit != fightUnit) {
						var targetbuff = newFightUnit.CheckBuffExist (bs.id, bs.level);
						if (targetbuff) {
							targetbuff.sourceUnit = tempArr [0];
						}

					}

				}
			}


		}
		fightUnitBuffs.Remove(fightUnit);
	}

	/// <summary>
	/// Applies buff data to a unit; debuffs are dropped on units with isNoDebuff. If the unit
	/// already has a buff with the same id, Overlay replaces it only when the new level is equal or
	/// higher. Add swaps in the new data and reapplies it on the existing component. Any other
	/// superposition type leaves the buff unchanged. Otherwise a new component of the type named by
	/// typeName is added.
	/// </summary>
	public void AddNewBuff(FightUnit targetUnit,FightUnit sourceUnit,BuffData newBuffData)
	{
		if(newBuffData.buffType==BuffType.BuffType_DeBuff&&targetUnit.isNoDebuff)//免疫负面Buff判断
			return;

		// typeName must name a Buff subclass that Type.GetType can resolve from a plain type name.
		System.Type type = System.Type.GetType (newBuffData.typeName);//用到反射
		var nowbuff=targetUnit.CheckSameBuffExist(newBuffData.id);
		if (nowbuff!=null) 
		{
			switch (newBuffData.superpositionType) 
			{
				case SuperpositionType.SuperpositionType_Overlay:
				if(newBuffData.level>=nowbuff.buffData.level)
				{
					nowbuff.ClearBuff();//因为同样ID 所以不走BuffHandler结束
					Buff buff = targetUnit.gameObject.AddComponent(type) as Buff;
					buff.init(targetUnit,sourceUnit,newBuffData);
					buffList.Add(buff);
					// The agent effect is shown on the source unit, not on the target.
					AddEffects(buff.buffData.agentEffect,sourceUnit);
				}
				break;
				case SuperpositionType.SuperpositionType_Add:
				// No new component, list entry or agent effect is created here; the existing buff
				// keeps its place in buffList.
				nowbuff.buffData=newBuffData;
				nowbuff.ResetData();
				nowbuff.AddBuffAgain();
				break;
			}
		} 
		else 
		{
			nowbuff = targetUnit.gameObject.AddComponent(type) as Buff;
			nowbuff.init(targetUnit,sourceUnit,newBuffData);
			buffList.Add(nowbuff);
			AddEffects(nowbuff.buffData.agentEffect,sourceUnit);
		}
	}

	/// <summary>
	/// Spawns the named effect prefab under the unit's head effect object; a null or empty name
	/// spawns nothing.
	/// </summary>
	void AddEffects(string name,FightUnit targetUnit)
	{
		if (!string.IsNullOrEmpty(name)) 
		{
			GameObject attackEffect=Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.Effect_Path+name);
			Transform transform=targetUnit.headEffectGameObject.transform;
			float Z=targetUnit.spineGameObject.transform.localPosition.z-0.1f;//0.1是防止模型和特效重叠。

			transform=targetUnit.headEffectGameObject.transform;
			attackEffect.transform.parent=transform;
			// For example, with the spine at local z 0, the effect sits at local z -0.1.
			attackEffect.transform.localPosition=new Vector3(0,0,Z);
		}
	}
	/// <summary>
	/// Queues a buff for removal; repeated pushes are ignored, so OnDoCheckout tears each buff down
	/// once.
	/// </summary>
	public void PushToDelete(Buff buff)
	{
		if (!deleteBuffList.Contains(buff))
			deleteBuffList.Add(buff);
	}
	/// <summary>
	/// Applies the queued removals: each buff's effects are cleared, the buff leaves buffList, and
	/// then the queue empties. Doing this outside OnUpdate keeps buffList unchanged while its
	/// foreach runs, because a List changed during enumeration makes the enumerator throw.
	/// </summary>
	public void OnDoCheckout()
	{	
		for(int i=deleteBuffList.Count-1;i>=0;i--)
		{
			Buff buff=deleteBuffList[i];
			buff.ClearEffectsAndOthers();
			buffList.Remove(buff);
		}
		deleteBuffList.Clear();
	}
	/// <summary>
	/// Calls doUpdate on every buff in the list. A buff pushed for deletion keeps updating until
	/// OnDoCheckout runs.
	/// </summary>
	public void OnUpdate()
	{
		foreach (var buff in buffList) 
		{
			buff.doUpdate();
		}
	}





}
