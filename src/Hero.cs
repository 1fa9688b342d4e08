/*
 * Holds one hero's saved state and computes its final attributes. cauculate_bouns_attribute takes
 * the creature table's base values for a level and adds attribute_bouns. It then applies percent
 * and flat buffs looked up by number in god_and_totem_buff, which cauculate_buffs rebuilds on
 * every call from the global god buffs, this hero's totem_buffs and its talents. totem_buffs
 * changes only in reset_totem_buff, so that method must run after totems change for them to count.
 */
using UnityEngine;
using System.Collections.Generic;

public class Hero  {
	/// <summary>
	/// 建構子
	/// </summary>
	public Hero(int default_type = 1, int default_level = 1) {
		reset_hero_name ();
		type = default_type;
		level = default_level;		
		is_for_battle = false;
		is_for_battle_in_plan = false;
		is_for_delete_state = false;

		// Three empty totem slots of type 0; reset_totem_buff sums the bonuses across all of them.
		totem_list = new List<Totem_Embedded>(){
			new Totem_Embedded(0),
			new Totem_Embedded(0),
			new Totem_Embedded(0)
		};

		skill_level = new List<int>() { 0, 0, 0 };

		talents = new List<int>() ;

		eate_fish_count = 0;

		// Every attribute type gets a zero entry because the attribute calculation reads this
		// dictionary for each enum value and would throw on a missing key.
		attribute_bouns = new Dictionary<Define.Attribute_type, int>();
		foreach (Define.Attribute_type att_type in System.Enum.GetValues(typeof(Define.Attribute_type))) {
			attribute_bouns.Add(att_type, 0);
		}


		totem_buffs = new Dictionary<int, int> ();

		god_and_totem_buff = new Dictionary<int, float> ();
		is_pvp_enemy = false;
	}

	/// <summary>
	/// 在編隊中的位置
	/// </summary>
	/// <value>The sort_index.</value>
	public int sort_index { get; set; }

	public int dictionary_index { get; set; }
	
	/// <summary>
	/// 英雄名稱
	/// </summary>
	/// <value>The name.</value>
	public string name { get; set; }


	/// <summary>
	/// 英雄的種類
	/// </summary>
	/// <value>The type.</value>
	public int type { get; set; }

	/// <summary>
	/// 英雄的等級
	/// </summary>
	/// <value>The level.</value>
	public int level { get; set; }

	/// <summary>
	/// 出征狀態?
	/// </summary>
	/// <value>The is_for_battle.</value>
	public bool is_for_battle { get; set; }

	public bool is_for_battle_in_plan { get; set; }


	public bool is_for_delete_state { get; set; }


	public bool is_for_pvp { get; set; }

	/// <summary>
	/// 技能等級
	/// </summary>
	/// <value>The skill_level.</value>
	/// 
	public List<int> skill_level { get; set; }

	public List<int> talents { get; set; }

	/// <summary>
	/// 圖騰欄位
	/// </summary>
	/// <value>The totem_list.</value>
	public List<Totem_Embedded> totem_list { get; set; }

	public bool is_pvp_enemy { get; set; }

	public Dictionary<Define.Attribute_type, int> attribute_bouns { get; set; }

	/// <summary>
	/// 裝備的圖騰產生的buff
	/// </summary>
	/// <value>The totem_buffs.</value>
	public Dictionary<int, int> totem_buffs { get; set; }

	/// <summary>
	/// 此英雄總共的buff
	/// </summary>
	/// <value>The god_and_totem_buff.</value>
	public Dictionary<int, float> god_and_totem_buff { get; set; }


	public int eate_fish_count { get; set; }
	// ロール名前リセット
	private void reset_hero_name() {
		name = Language_manager.get_random_name ();
	}

	/// <summary>
	/// 算完buff後的英雄屬性
	/// </summary>
	/// <returns>returns The hero_attribute_with_bouns.</returns>
	/// <param name="is_in_area">is in area.</param>

	public Dictionary<Define.Attribute_type, int> get_hero_attribute_with_bouns(bool is_in_area = false) {
		return cauculate_bouns_attribute (level, is_in_area);
	}

	/// <summary>
	/// Previews stats after gaining add_level levels, capped at the creature's max_level: level 48
	/// plus 5 with a max of 50 uses 50. Previews never apply the in-area extras.
	/// </summary>
	public Dictionary<Define.Attribute_type, int> get_hero_upgrade_attribute_with_bouns(int add_level) {
		int effect_level = level + add_level;
		if (effect_level >= Base_Data.creature [type].max_level) {
			effect_level = Base_Data.creature [type].max_level;
		}

		return cauculate_bouns_attribute (effect_level, false);
	}

	private Dictionary<Define.Attribute_type, int> cauculate_bouns_attribute(int effect_level, bool is_in_area) {

		cauculate_buffs ();

		Dictionary<Define.Attribute_type, int> result_attribute = new Dictionary<Define.Attribute_type, int>();
		foreach (Define.Attribute_type att_type in System.Enum.GetValues(typeof(Define.Attribute_type))) {
			// Each value is the base for the chosen level plus the hero's own attribute bonus;
			// that level must exist in level_data.
			result_attribute.Add(att_type, Base_Data.creature [type].level_data [effect_level].base_attribute [att_type] + attribute_bouns [att_type]);
		}

		//Hit_Point 
		if (is_in_area) {
			result_attribute [Define.Attribute_type.Hit_Point] = get_percent_value (result_attribute [Define.Attribute_type.Hit_Point], 1, 30);
		} else {
			result_attribute [Define.Attribute_type.Hit_Point] = get_percent_value (result_attribute [Define.Attribute_type.Hit_Point], 1);
		}		
		result_attribute [Define.Attribute_type.Hit_Point] = get_fix_add_up_value (result_attribute [Define.Attribute_type.Hit_Point], 2);

		//Armor_Rating
		result_attribute [Define.Attribute_type.Armor_Rating] = get_percent_value (result_attribute [Define.Attribute_type.Armor_Rating], 3);
		result_attribute [Define.Attribute_type.Armor_Rating] = get_fix_add_up_value (result_attribute [Define.Attribute_type.Armor_Rating], 4);

		//Spell_Resistance
		result_attribute [Define.Attribute_type.Spell_Resistance] = get_percent_value (result_attribute [Define.Attribute_type.Spell_Resistance], 5);
		result_attribute [Define.Attribute_type.Spell_Resistance] = get_fix_add_up_value (result_attribute [Define.Attribute_type.Spell_Resistance], 6);

		//Damage
		if (Base_Data.creature [type].has_tag(Define.Tag_type.Physical_Damage)) {
			if (Base_Data.creature [type].has_tag(Define.Tag_type.Close_Combat)) {
				if (is_in_area) {
					result_attribute [Define.Attribute_type.Physical_Damage] = get_percent_value (result_attribute [Define.Attribute_type.Physical_Damage], 7, 30);
				} else {
					result_attribute [Define.Attribute_type.Physical_Damage] = get_percent_value (result_attribute [Define.Attribute_type.Physical_Damage], 7);
				}
				result_attribute [Define.Attribute_type.Physical_Damage] = get_fix_add_up_value (result_attribute [Define.Attribute_type.Physical_Damage], 8);
			} else {
				if (is_in_area) {
					result_attribute [Define.Attribute_type.Physical_Damage] = get_percent_value (result_attribute [Define.Attribute_type.Physical_Damage], 34, 30);
				} else {
					result_attribute [Define.Attribute_type.Physical_Damage] = get_percent_value (result_attribute [Define.Attribute_type.Physical_Damage], 34);
				}
				result_attribute [Define.Attribute_type.Physical_Damage] = get_fix_add_up_value (result_attribute [Define.Attribute_type.Physical_Damage], 35);
			}
		} else if (Base_Data.creature [type].has_tag(Define.Tag_type.Magic_Damage)) {
			if (is_in_area) {
				result_attribute [Define.Attribute_type.Magic_Damage] = get_percent_value (result_attribute [Define.Attribute_type.Magic_Damage], 23, 30);
			} else {
				result_attribute [Define.Attribute_type.Magic_Damage] = get_percent_value (result_attribute [Define.Attribute_type.Magic_Damage], 23);
			}
			result_attribute [Define.Attribute_type.Magic_Damage] = get_fix_add_up_value (result_attribute [Define.Attribute_type.Magic_Damage], 24);
		}

		//Evade_Chance
		result_attribute [Define.Attribute_type.Evade_Chance] = get_percent_value (result_attribute [Define.Attribute_type.Evade_Chance], 26);
		result_attribute [Define.Attribute_type.Evade_Chance] = get_fix_add_up_value (result_attribute [Define.Attribute_type.Evade_Chance], 9);

		//Critical_Chance
		result_attribute [Define.Attribute_type.Critical_Chance] = get_percent_value (result_attribute [Define.Attribute_type.Critical_Chance], 25);
		result_attribute [Define.Attribute_type.Critical_Chance] = get_fix_add_up_value (result_attribute [Define.Attribute_type.Critical_Chance], 10);

		//Attack_Speed
		result_attribute [Define.Attribute_type.Attack_Speed] = get_percent_value (result_attribute [Define.Attribute_type.Attack_Speed], 27);
		return result_attribute;
	}

	/// <summary>
	/// 將神力buff、圖騰buff和天賦buff相加
	/// </summary>
	private void cauculate_buffs() {
		// The dictionary is cleared first so that repeated calls don't stack; entries from the
		// three sources that share a key are summed.
		god_and_totem_buff.Clear ();
		foreach (int god_buff_key in Game_Data.god_buffs.Keys) {
			if (god_and_totem_buff.ContainsKey (god_buff_key)) {
				god_and_totem_buff [god_buff_key] += Game_Data.god_buffs [god_buff_key];
			} else {
				god_and_totem_buff.Add (god_buff_key, Game_Data.god_buffs [god_buff_key]);
			}
		}

		foreach (int totem_buff_key in totem_buffs.Keys) {
			if (god_and_totem_buff.ContainsKey (totem_buff_key)) {
				god_and_totem_buff [totem_buff_key] += totem_buffs [totem_buff_key];
			} else {
				god_and_totem_buff.Add (totem_buff_key, totem_buffs [totem_buff_key]);
			}
		}

		foreach (int id in talents) {
			// Each talent contributes its effect_value under its effect_index, so talents with the
			// same effect add up.
			int index = Base_Data.talent [id].effect_index;
			if (god_and_totem_buff.ContainsKey (index)) {
				god_and_totem_buff [index] += Base_Data.talent [id].effect_value;
			} else {
				god_and_totem_buff.Add (index, Base_Data.talent [id].effect_value);
			}
		}
	}


	/// <summary>
	/// Scales by the buff read as a percentage and rounds: a base of 200 with a buff of 10 gives
	/// 220; a missing key leaves the value unchanged.
	/// </summary>
	private int get_percent_value(int base_value, int buff_key) {
		if (!god_and_totem_buff.ContainsKey (buff_key)) {
			return base_value;
		}
		return Mathf.RoundToInt (base_value * (100f + god_and_totem_buff [buff_key]) / 100f);
	}

	/// <summary>
	/// Sums both percent buffs and scales once, so 200 with buffs of 10 and 15 gives 250 rather
	/// than a compounded 253.
	/// </summary>
	private int get_percent_value(int base_value, int buff_key1, int buff_key2) {
		float buff_value = 0;
		if (god_and_totem_buff.ContainsKey (buff_key1)) {
			buff_value += god_and_totem_buff [buff_key1];
		}
		if (god_and_totem_buff.ContainsKey (buff_key2)) {
			buff_value += god_and_totem_buff [buff_key2];
		}
		return Mathf.RoundToInt (base_value * (100f + buff_value) / 100f);
	}

	/// <summary>
	/// Adds the buff as a flat amount and rounds the sum: 220 with a buff of 5 gives 225.
	/// </summary>
	private int get_fix_add_up_value(int base_value, int buff_key) {
		if (!god_and_totem_buff.ContainsKey (buff_key)) {
			return base_value;
		}
		return Mathf.RoundToInt (base_value + god_and_totem_buff [buff_key]);
	}



	/// <summary>
	/// Rebuilds totem_buffs by summing every Bouns value by type over all slots: +5 and +3 of type
	/// 4 give 8.
	/// </summary>
	public void reset_totem_buff() {
		totem_buffs.Clear ();
		foreach (Totem_Embedded totem_obj in totem_list) {
			foreach (Bouns bouns in totem_obj.bouns_list) {
				if (totem_buffs.ContainsKey (bouns.bouns_type)) {
					totem_buffs [bouns.bouns_type] += bouns.value;
				} else {
					totem_buffs.Add (bouns.bouns_type, bouns.value);
				}
			}
		}
	}

	/// <summary>
	/// upgrade cost count by skill_level
	/// </summary>
	public int get_skill_up_cost(int indext) {
		return skill_level [indext] + 1;
	}
}
