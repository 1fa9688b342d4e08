/*
 * Builds the combat stats and skill lists of one fighting unit from static creature, skill and
 * buff tables. There are three fill methods: a PvP hero from saved hero data, a live Hero object,
 * or a monster by index and level. Each one sets id first, then calls fill_common_data for shape,
 * attack type and range type, then builds the passive and active action lists. The PvP path first
 * collects god, totem and talent bonuses into god_and_totem_buff, and the private helpers apply
 * those bonuses as percentages and flat additions. activeSkillsManic always runs parallel to
 * activeSkillsActionsList and ends with the normal attack, which takes what is left of 100.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;


/// <summary>
/// One entry of an action list: the action id, the level it runs at, and for active actions the
/// sound and text key; passive entries leave those two null.
/// </summary>
public class AttackStruct
{
	public int id;
	public int level;
	public string soundEffect;
	public string show_text_key;
}

/// <summary>
/// Mutable bag of stats that each fill method overwrites; FillWithMonster leaves hero and
/// speed_factor as they were.
/// </summary>
public class FightUnitAttribute
{
	public Hero hero;
	
	public int id;
	public int level;
	public string name;
	public string prefab;
	
	public AttackType attackType;
	public int attackPower;
	public int magicAttackPower;
	public float moveSpeed;
	
	public int defence;
	public int magicDefence;
	
	public int hpMax;
	
	public float attackSpeed;
	public float range;
	public float critical;
	public float hit;
	public float dodge;
	public float block;
	
	
	//扩展属性
	public string attackEffectName;
	public float high;
	public float width;

	public List<AttackStruct> activeSkillsActionsList; //主动技能ID
	public List<AttackStruct> passiveSkillsActionsList; //被动技能ID
	public List<int> activeSkillsManic; //主动技能控制，一般小兵一个，超级兵4个
	public ArmyType armyType;
	public AttackRangeType attackRangeType;
	public List<string> extendStates;
	/// <summary>
	/// Buff key to summed bonus; percent keys are in percent points, so 10 means +10%, and fix keys
	/// are flat amounts added after the percentages.
	/// </summary>
	public Dictionary<int, float> god_and_totem_buff;
	/// <summary>
	/// Level per skill slot, on the same index as the creature's skill_list; zero or negative
	/// levels are kept so the indices stay aligned.
	/// </summary>
	public List<int> skill_level_list;
	public string role_name;
	public int skill_limit;
	/// <summary>
	/// Factor from the attack_speed buff that shrinks hero skill manic values; it is 1 when there
	/// is no such buff.
	/// </summary>
	public float speed_factor=1;

	/// <summary>
	/// Needs the Base_Data tables loaded; index is this hero's position and sets the ranged reach
	/// below.
	/// </summary>
	public void FillWithPvPHero(Model.DataModel.HeroData new_hero, int index, Pvp_Army_Data data)
	{
		god_and_totem_buff = new Dictionary<int, float>();
		for(int i = 0; i < data.godEquipment.Count; i++)
		{
			int god_type = data.godData[i].GodType;
			if(god_type <= 0)
			{
				continue;
			}
			int god_level = data.godData[i].Level;
			// Each effect string is key_value, for example "3_10" adds 10 to key 3, and values
			// from several gods with the same key add up.
			string[] effect_values = ResourcesManager.GetInstance().attackActionDatas[Base_Data.god[god_type].passive_buff][god_level].effectValues;//不同等级对应的数值
			foreach(string kv in effect_values)
			{
				string[] data_temp = kv.Split('_');
				int key = int.Parse(data_temp[0]);
				if(god_and_totem_buff.ContainsKey(key))
				{
					god_and_totem_buff[key] += float.Parse(data_temp[1], CultureInfo.InvariantCulture);
				}else{
					god_and_totem_buff.Add(key, float.Parse(data_temp[1], CultureInfo.InvariantCulture));
				}
			}
		}
		
		// Totem and talent bonuses go into the same dictionary, so a god, a totem and a talent
		// with the same key stack additively.
		foreach(Model.DataModel.HeroTotemData totem in new_hero.HeroTotemDatas)
		{
			List<Totem_Bouns> value_list = Base_Data.totem[totem.TotemType].bouns;
			foreach(Totem_Bouns temp in value_list)
			{
				if(god_and_totem_buff.ContainsKey(temp.bouns_type))
				{
					god_and_totem_buff[temp.bouns_type] += temp.value;
				}else{
					god_and_totem_buff.Add(temp.bouns_type, temp.value);
				}
			}
		}
		foreach(int talent_id in new_hero.Talent)
		{
			int effect_type = Base_Data.talent[talent_id].effect_index;
			float effect_value = Base_Data.talent[talent_id].effect_value;
			if(god_and_totem_buff.ContainsKey(effect_type))
			{
				god_and_totem_buff[effect_type] += effect_value;
			}else{
				god_and_totem_buff.Add(effect_type, effect_value);
			}	
		}
		
		role_name = new_hero.HeroName;
		id = new_hero.HeroType;
		armyType = ArmyType.Hero;
		level = new_hero.Level;
		// Base stats are the creature's level row plus the hero's extra points, before any buff.
		attackPower = Base_Data.creature[id].level_data[level].base_attribute[Define.Attribute_type.Physical_Damage] + new_hero.Extra_Physical_Damage;
		magicAttackPower = Base_Data.creature[id].level_data[level].base_attribute[Define.Attribute_type.Magic_Damage] + new_hero.Extra_Magic_Damage;
		defence = Base_Data.creature[id].level_data[level].base_attribute[Define.Attribute_type.Armor_Rating] + new_hero.Extra_Armor_Rating;
		magicDefence = Base_Data.creature[id].level_data[level].base_attribute[Define.Attribute_type.Spell_Resistance] + new_hero.Extra_Spell_Resistance;
		hpMax = Base_Data.creature[id].level_data[level].base_attribute[Define.Attribute_type.Hit_Point] + new_hero.Extra_Hit_Point;
		// Percent first, then flat. hpMax 1000 with hero_hp 10 and all_damage 5 gives 1150, then
		// hero_hp_fix 50 gives 1200, so flat bonuses are never scaled.
		hpMax = get_percent_value(hpMax, (int)Define.PvE_Buff_type.hero_hp, (int)Define.PvE_Buff_type.all_damage);
		hpMax = get_fix_add_up_value(hpMax, (int)Define.PvE_Buff_type.hero_hp_fix);
			
		defence = get_percent_value(defence, (int)Define.PvE_Buff_type.hero_defense);
		defence = get_fix_add_up_value(defence, (int)Define.PvE_Buff_type.hero_defense_fix);
		magicDefence = get_percent_value(magicDefence, (int)Define.PvE_Buff_type.hero_magic_defense);
		magicDefence = get_fix_add_up_value(magicDefence, (int)Define.PvE_Buff_type.hero_magic_defense_fix);
		// Only one attack stat is buffed. Physical units get the melee or ranged keys depending on
		// Close_Combat; other units get the magic keys only if tagged Magic_Damage.
		if(Base_Data.creature[id].has_tag(Define.Tag_type.Physical_Damage))
		{
			if(Base_Data.creature[id].has_tag(Define.Tag_type.Close_Combat))
			{
				attackPower = get_percent_value(attackPower, (int)Define.PvE_Buff_type.hero_physical_damage, (int)Define.PvE_Buff_type.all_damage);
				attackPower = get_fix_add_up_value(attackPower, (int)Define.PvE_Buff_type.hero_physical_damage_fix);
			}else{
				attackPower = get_percent_value(attackPower, (int)Define.PvE_Buff_type.hero_remote_damage, (int)Define.PvE_Buff_type.all_damage);
				attackPower = get_fix_add_up_value(attackPower, (int)Define.PvE_Buff_type.hero_remote_damage_fix);
			}
		}else{
			if(Base_Data.creature[id].has_tag(Define.Tag_type.Magic_Damage))
			{
				magicAttackPower = get_percent_value(magicAttackPower, (int)Define.PvE_Buff_type.hero_magic_damage, (int)Define.PvE_Buff_type.all_damage);
				magicAttackPower = get_fix_add_up_value(magicAttackPower, (int)Define.PvE_Buff_type.hero_magic_damage_fix);
			}
		}
		
		// Evade is scaled by the hit_chance keys and turned into a percent below.
		int dodge_temp = get_percent_value(Base_Data.creature[id].level_data[level].base_attribute[Define.Attribute_type.Evade_Chance] + new_hero.Extra_Evade_Chance, (int)Define.PvE_Buff_type.hit_chance);
		dodge = get_fix_add_up_value(dodge_temp, (int)Define.PvE_Buff_type.hit_chance_fix);
		
		int critical_temp = get_percent_value(Base_Data.creature[id].level_data[level].base_attribute[Define.Attribute_type.Critical_Chance] + new_hero.Extra_Critical_Chance, (int)Define.PvE_Buff_type.critical_chance);
		critical = get_fix_add_up_value(critical_temp, (int)Define.PvE_Buff_type.critical_chance_fix);//暴击数靠fix方式加上
		// Diminishing curves to a percent below 100: critical 250 gives 250/1250*100 = 20, and
		// dodge 500 on the next line gives 500/2000*100 = 25.
		critical = (critical / (1000f + critical))*100;
		dodge = (dodge / (1500f + dodge))*100;
		
		// The percent buff is applied before dividing by 1000, so a raw 1500 becomes 1.5.
		attackSpeed = get_percent_value(Base_Data.creature[id].level_data[level].base_attribute[Define.Attribute_type.Attack_Speed] + new_hero.Extra_Attack_Speed, (int)Define.PvE_Buff_type.attack_speed)/1000.0f;
		moveSpeed = Base_Data.creature[id].move_speed;
		speed_factor = 1;
		if(god_and_totem_buff.ContainsKey((int)Define.PvE_Buff_type.attack_speed))
		{
			speed_factor = god_and_totem_buff[(int)Define.PvE_Buff_type.attack_speed];
			// A bonus of 25 gives 100/125 = 0.8, which shortens every skill manic value below.
			speed_factor = 100/(100+speed_factor);
		}
		
		// Must come after id is set, because it reads the creature table by id.
		fill_common_data();
		
		if(Base_Data.creature[id].has_tag(Define.Tag_type.Long_Range) || Base_Data.creature[id].has_tag(Define.Tag_type.All_Screen))
		{
			// Ranged heroes get a reach stepped by 35 per slot: with 5 entries in the army index
			// list, index 2 gives 300 - 3*35 = 195 and index 4 gives 265.
			range = 300 - (Game_Data.the_army_hero_index.Count - index)*35;
		}else{
			range = Base_Data.creature[id].attack_range;
		}
		
		activeSkillsActionsList = new List<AttackStruct>();
		passiveSkillsActionsList = new List<AttackStruct>();
		activeSkillsManic = new List<int>();
		int manic_temp = 100;
		AttackStruct tempAS;//不能直接添加对象，需要每次都新建
		List<int> skill_list = Base_Data.creature[id].skill_list;
		skill_level_list = new List<int>();
		for (int j = 0; j < skill_list.Count; ++j)
		{
			// Slot j is read from HeroSkillDatas at the same position, so that list must be at
			// least as long as skill_list.
			int level_temp = new_hero.HeroSkillDatas[j].Level;
			skill_level_list.Add(level_temp);
			// Unlearned slots still record their level, so skill_level_list keeps one entry per
			// slot.
			if(level_temp <= 0)
			{
				continue;
			}
			int skill_temp = skill_list[j];
			// The passive and active checks are independent, so one skill can add entries to both
			// lists.
			if(Base_Data.skill[skill_temp].is_passive())
			{
				List<int> passive_list = Base_Data.skill[skill_temp].passive_List;
				// Each passive action id becomes its own entry at the skill's level.
				foreach(int temp in passive_list)
				{
					tempAS = new AttackStruct();
					tempAS.id = temp;
					tempAS.level = level_temp;
					passiveSkillsActionsList.Add(tempAS);
				}
			}
			if(Base_Data.skill[skill_temp].action_index > 0)
			{
				tempAS = new AttackStruct();
				tempAS.id = Base_Data.skill[skill_temp].action_index;
				tempAS.level = level_temp;
				tempAS.soundEffect = Base_Data.creature[id].skill_SE[j];
				tempAS.show_text_key = Base_Data.skill[skill_temp].show_text_key;
				activeSkillsActionsList.Add(tempAS);
				// action_rate is indexed by level-1. Rates 20 and 15 with speed_factor 0.8 give 16
				// and 12, which leaves 72 for the normal attack.
				int manic = Mathf.RoundToInt(Base_Data.skill[skill_temp].action_rate[level_temp-1] * speed_factor);//被动技能影响攻击前摇
				activeSkillsManic.Add(manic);
				manic_temp-=manic;
			}
		}
		// The normal attack is appended last at level 1 with the remainder of 100, so the manic
		// list sums to 100; with no active skills it gets all 100.
		tempAS = new AttackStruct();
		tempAS.id = Base_Data.creature[id].normal_action;
		tempAS.level = 1;
		tempAS.soundEffect = Base_Data.creature[id].normal_SE;
		activeSkillsActionsList.Add(tempAS);
		activeSkillsManic.Add(manic_temp);
	}
	/// <summary>
	/// Scales by one percent key: base 200 with buff 15 gives round(200*115/100) = 230.
	/// </summary>
	private int get_percent_value(int base_value, int buff_key)
	{
		if(!god_and_totem_buff.ContainsKey(buff_key))
		{
			return base_value;//没有影响数值的神器，原样输出
		}
		return Mathf.RoundToInt(base_value*(100+god_and_totem_buff[buff_key])/100.0f);
	}
	/// <summary>
	/// Sums both keys before scaling, so 10 and 5 act as one +15%, not as two chained multipliers.
	/// </summary>
	private int get_percent_value(int base_value, int buff_key1, int buff_key2)
	{
		float value = 0;
		if(god_and_totem_buff.ContainsKey(buff_key1))
		{
			value += god_and_totem_buff[buff_key1];
		}
		if(god_and_totem_buff.ContainsKey(buff_key2))
		{
			value += god_and_totem_buff[buff_key2];
		}
		return Mathf.RoundToInt(base_value*(100+value)/100.0f);
	}
	/// <summary>
	/// Adds the flat bonus and rounds; a negative bonus lowers the value.
	/// </summary>
	private int get_fix_add_up_value(int base_value, int buff_key)
	{
		if(!god_and_totem_buff.ContainsKey(buff_key))
		{
			return base_value;//没有影响数值的神器，原样输出
		}
		return Mathf.RoundToInt(base_value+god_and_totem_buff[buff_key]);
	}
	/// <summary>
	/// Stats are taken as the Hero object returns them, with no percent or flat helpers here; only
	/// the crit and dodge curves, the attack speed scaling and speed_factor run.
	/// </summary>
	public void FillWithHero(Hero new_hero, bool is_in_area, int index=0)
	{
		hero = new_hero;
		
		role_name = new_hero.name;
		id = new_hero.type;
		
		armyType = ArmyType.Hero;
		
		level = new_hero.level;
		Dictionary<Define.Attribute_type, int> att_list = hero.get_hero_attribute_with_bouns(is_in_area);
		attackPower = att_list[Define.Attribute_type.Physical_Damage];
		magicAttackPower = att_list[Define.Attribute_type.Magic_Damage];
		
		defence = att_list[Define.Attribute_type.Armor_Rating];
		magicDefence = att_list[Define.Attribute_type.Spell_Resistance];
		
		hpMax = att_list[Define.Attribute_type.Hit_Point];

		float temp_f = att_list[Define.Attribute_type.Critical_Chance];
		critical = (temp_f / (1000f + temp_f))*100;
		
		temp_f = att_list[Define.Attribute_type.Evade_Chance];//闪避数值乘次数
		dodge = (temp_f / (1500f + temp_f))*100;
		
		attackSpeed = att_list[Define.Attribute_type.Attack_Speed]/1000.0f;
		moveSpeed = Base_Data.creature[id].move_speed;
		speed_factor = 1;
		if(hero.god_and_totem_buff.ContainsKey((int)Define.PvE_Buff_type.attack_speed))
		{
			speed_factor = hero.god_and_totem_buff[(int)Define.PvE_Buff_type.attack_speed];
			speed_factor = 100/(100+speed_factor);
		}
		// This shares the hero's dictionary object rather than copying it, so later changes
		// through either side are seen by both.
		god_and_totem_buff = hero.god_and_totem_buff;
		
		fill_common_data();
		
		if(Base_Data.creature[id].has_tag(Define.Tag_type.Long_Range) || Base_Data.creature[id].has_tag(Define.Tag_type.All_Screen))
		{
			range = 300 - (Game_Data.the_army_hero_index.Count - index)*35;
		}else{
			range = Base_Data.creature[id].attack_range;
		}
		activeSkillsActionsList = new List<AttackStruct>();
		passiveSkillsActionsList = new List<AttackStruct>();
		activeSkillsManic = new List<int>();
		int manic_temp = 100;
		AttackStruct tempAS;//不能直接添加对象，需要每次都新建
		List<int> skill_list = Base_Data.creature[id].skill_list;
		skill_level_list = new List<int>();
		
		for (int j = 0; j < skill_list.Count; ++j)
		{
			// Levels come from hero.skill_level by slot; otherwise the loop matches the PvP one.
			int level_temp = hero.skill_level[j];
			skill_level_list.Add(level_temp);
			if(level_temp <= 0)
			{
				continue;
			}
			int skill_temp = skill_list[j];
			if(Base_Data.skill[skill_temp].is_passive())
			{
				List<int> passive_list = Base_Data.skill[skill_temp].passive_List;
				foreach(int temp in passive_list)
				{
					tempAS = new AttackStruct();
					tempAS.id = temp;
					tempAS.level = level_temp;
					passiveSkillsActionsList.Add(tempAS);
				}
			}
			if (Base_Data.skill[skill_temp].action_index > 0)
			{
				tempAS = new AttackStruct();
				tempAS.id = Base_Data.skill[skill_temp].action_index;
				tempAS.level = level_temp;
				tempAS.soundEffect = Base_Data.creature[id].skill_SE[j];
				tempAS.show_text_key = Base_Data.skill[skill_temp].show_text_key;
				activeSkillsActionsList.Add(tempAS);
				int manic = Mathf.RoundToInt(Base_Data.skill[skill_temp].action_rate[level_temp-1] * speed_factor);//被动技能影响攻击前摇
				activeSkillsManic.Add(manic);
				manic_temp-=manic;
			}
		}
		tempAS = new AttackStruct();
		tempAS.id = Base_Data.creature[id].normal_action;
		tempAS.level = 1;
		tempAS.soundEffect = Base_Data.creature[id].normal_SE;
		activeSkillsActionsList.Add(tempAS);
		activeSkillsManic.Add(manic_temp);
	}
	/// <summary>
	/// set_skill_level forces every slot to new_skill_level instead of the table defaults.
	/// </summary>
	public void FillWithMonster(int monster_index, int monster_level, bool set_skill_level=false, int new_skill_level = 1)
	{
		id = monster_index;
		role_name = Language_manager.get_value(Define.string_type.Creature, Base_Data.creature[id].name_key);
		// The boss threshold is checked first; ids below both thresholds get ArmyType.Call.
		if(id >= Define.first_boss_index)
		{
			armyType = ArmyType.Boss;
		}else if(id >= Define.first_monster_index){
			armyType = ArmyType.NormalMonster;
		}else{
			armyType = ArmyType.Call;
		}
		
		// Monsters start with an empty buff dictionary, so every helper lookup misses, and
		// speed_factor is not touched.
		god_and_totem_buff = new Dictionary<int, float>();
		
		level = monster_level;
		// Range comes straight from the table even for ranged monsters, with no slot-based reach.
		range = Base_Data.creature[id].attack_range;
		attackPower = Base_Data.creature[id].level_data[level].base_attribute[Define.Attribute_type.Physical_Damage];
		magicAttackPower = Base_Data.creature[id].level_data[level].base_attribute[Define.Attribute_type.Magic_Damage];
		
		defence = Base_Data.creature[id].level_data[level].base_attribute[Define.Attribute_type.Armor_Rating];
		magicDefence = Base_Data.creature[id].level_data[level].base_attribute[Define.Attribute_type.Spell_Resistance];
		
		hpMax = Base_Data.creature[id].level_data[level].base_attribute[Define.Attribute_type.Hit_Point];
		
		float temp_f = Base_Data.creature[id].level_data[level].base_attribute[Define.Attribute_type.Critical_Chance];
		critical = (temp_f / (1000f + temp_f))*100;
		
		temp_f = Base_Data.creature[id].level_data[level].base_attribute[Define.Attribute_type.Evade_Chance];//闪避数值乘次数
		dodge = (temp_f / (1500f + temp_f))*100;
		
		attackSpeed = Base_Data.creature[id].level_data[level].base_attribute[Define.Attribute_type.Attack_Speed]/1000.0f;
		
		moveSpeed = Base_Data.creature[id].move_speed;
		
		fill_common_data();
		
		activeSkillsActionsList = new List<AttackStruct>();
		passiveSkillsActionsList = new List<AttackStruct>();
		activeSkillsManic = new List<int>();
		int manic_temp = 100;
		AttackStruct tempAS;//不能直接添加对象，需要每次都新建
		List<int> skill_list = Base_Data.creature[id].skill_list;
		skill_level_list = new List<int>();
		if(skill_list.Count > 0)
		{
			List<int> default_skill_level;
			if(id >= Define.first_boss_index)
			{
				// Bosses take default levels from the boss entry for the current map area, stage
				// and difficulty, so Game_Data.current_map_area must be set.
				default_skill_level = Base_Data.map_boss[Game_Data.current_map_area.main_index][Game_Data.current_map_area.stage_index][Game_Data.current_map_area.difficulty].default_skill_level;
			}else{
				default_skill_level = Base_Data.creature[id].level_data[level].default_skill_level;
			}
			for (int j = 0; j < skill_list.Count; ++j)
			{
				int level_temp = default_skill_level[j];
				if(set_skill_level)
				{
					level_temp = new_skill_level;
				}
				skill_level_list.Add(level_temp);
				if(level_temp <= 0)
				{
					continue;
				}
				int skill_temp = skill_list[j];
				if(Base_Data.skill[skill_temp].is_passive())
				{
					List<int> passive_list = Base_Data.skill[skill_temp].passive_List;
					foreach(int temp in passive_list)
					{
						tempAS = new AttackStruct();
						tempAS.id = temp;
						tempAS.level = level_temp;
						passiveSkillsActionsList.Add(tempAS);
					}
				}
				if(Base_Data.skill[skill_temp].action_index > 0)
				{
					tempAS = new AttackStruct();
					tempAS.id = Base_Data.skill[skill_temp].action_index;
					tempAS.level = level_temp;
					tempAS.soundEffect = Base_Data.creature[id].skill_SE[j];
					tempAS.show_text_key = Base_Data.skill[skill_temp].show_text_key;
					activeSkillsActionsList.Add(tempAS);
					// Monster rates are used as the table gives them, without speed_factor.
					int manic = Base_Data.skill[skill_temp].action_rate[level_temp-1];
					activeSkillsManic.Add(manic);
					manic_temp-=manic;
				}
			}
		}
		tempAS = new AttackStruct();
		tempAS.id = Base_Data.creature[id].normal_action;
		tempAS.level = 1;
		tempAS.soundEffect = Base_Data.creature[id].normal_SE;
		activeSkillsActionsList.Add(tempAS);
		activeSkillsManic.Add(manic_temp);
	}
	
	/// <summary>
	/// Reads shape, effect and type data for the current id, so id must be set before the call.
	/// </summary>
	private void fill_common_data()
	{
		prefab = Base_Data.creature[id].name_key;
		
		high = Base_Data.creature[id].height;
		width = Base_Data.creature[id].width;
		attackEffectName = Base_Data.creature[id].action_effect;
		
		// Physical wins over Magic; with neither tag, attackType keeps its previous value.
		if(Base_Data.creature[id].has_tag(Define.Tag_type.Physical_Damage))
		{
			attackType = AttackType.AttackType_PhysicalAttack;
		}else if(Base_Data.creature[id].has_tag(Define.Tag_type.Magic_Damage))
		{
			attackType = AttackType.AttackType_MagiclAttack;
		}
		
		// hit and block are fixed at 100 and 0 for every unit.
		hit = 100;
		block = 0;
		
		// All_Screen takes priority over Long_Range, and anything else is Near.
		if(Base_Data.creature[id].has_tag(Define.Tag_type.All_Screen))
		{
			attackRangeType = AttackRangeType.AllScreen;
		}else if(Base_Data.creature[id].has_tag(Define.Tag_type.Long_Range))
		{
			attackRangeType = AttackRangeType.Far;
		}else{
			attackRangeType = AttackRangeType.Near;
		}
		// Shares the creature table's list object, not a copy.
		extendStates = Base_Data.creature[id].extend_states;
	}
}
