/*
 * Holds one creature row from a comma-separated table. Each column is looked up by header name
 * through Csv_Data.value_index, so init_value_index must be called with that table's header row
 * before any row is parsed. List columns are separated by '|'. Tags are also packed into a bitmask
 * for fast has_tag checks. Per-level stats are not stored here; level_data looks them up in
 * Base_Data.creature_level by level_data_index on each access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

public class Creature_Data : Csv_Data {

	public Creature_Data() : base() {}

	public string name_key {get;set;}

	public List<int> skill_list{get;set;}

	public int rank {get;set;}

	public bool is_lock {get;set;}

	public List<Define.Tag_type> tag {get;set;}

	public List<string> extend_states{get;set;}

	public int bit_tag {get;set;}

	public float attack_range{get;set;}

	public float width {get;set;}

	public float height {get;set;}

	public float hp_offset {get;set;}

	public float move_speed {get;set;}

	public int line_up_index {get;set;}

	public int sort_index {get;set;}

	public int max_level {get;set;}

	public int icon_index {get;set;}

	public int normal_action {get;set;}

	public string action_effect {get;set;}

	public List<int> evolve_to{get;set;}

	public int evolve_from{get;set;}

	public int evolve_level_request {get;set;}

	public Resource_Cost evolve_cost {get;set;}

	public int level_data_index {get;set;}

	/// <summary>
	/// Not cached: each read goes through Base_Data.creature_level, so that table must be loaded
	/// before this property is used.
	/// </summary>
	public Dictionary<int, Creature_Level_Data> level_data {
		get{ return Base_Data.creature_level[level_data_index]; }
	}

	public string normal_SE {get;set;}
	public List<string> skill_SE {get;set;}

	public override void parse_with_string (string data_string) 
	{
		string[] splits = data_string.Split (',');

		this.index = int.Parse (splits [Csv_Data.value_index ["Index"]]);
		this.name_key = splits [Csv_Data.value_index ["Creature_Key"]];
	
		this.skill_list = String_Tool.prase_to_int_list(splits [Csv_Data.value_index ["Skill_List"]], '|');


		this.rank = int.Parse (splits [Csv_Data.value_index ["Rank"]]);

		// The comparison is exact and case-sensitive, so only "TRUE" locks the creature; "true" or
		// "1" leave it unlocked.
		this.is_lock = (splits [Csv_Data.value_index ["Is_Lock"]] == "TRUE");

		this.tag = String_Tool.prase_to_tag_list(splits [Csv_Data.value_index ["Tag"]]);
		// Each tag sets the bit at its enum value. For example, tags with values 0 and 3 give 1 |
		// 8 = 9, and has_tag then tests that bit.
		this.bit_tag = 0;
		if (this.tag.Count > 0) {
			foreach (Define.Tag_type temp in this.tag) {
				this.bit_tag = this.bit_tag | (1 << (int)(temp));
			}
		}

		this.extend_states = String_Tool.prase_to_string_list(splits [Csv_Data.value_index ["Extend_States"]], '|');

		this.attack_range = float.Parse (splits [Csv_Data.value_index ["Attack_Range"]], CultureInfo.InvariantCulture);
		this.width = float.Parse (splits [Csv_Data.value_index ["Width"]], CultureInfo.InvariantCulture);
		this.height = float.Parse (splits [Csv_Data.value_index ["Height"]], CultureInfo.InvariantCulture);
		this.hp_offset = float.Parse (splits [Csv_Data.value_index ["Hp_Offset"]], CultureInfo.InvariantCulture);
		this.move_speed = float.Parse (splits [Csv_Data.value_index ["Move_Speed"]], CultureInfo.InvariantCulture);

		this.line_up_index = int.Parse (splits [Csv_Data.value_index ["Line_Up_Index"]]);
		this.sort_index = int.Parse (splits [Csv_Data.value_index ["Sort_Index"]]);
		
		this.max_level = int.Parse (splits [Csv_Data.value_index ["Max_Level"]]);

		this.icon_index = int.Parse (splits [Csv_Data.value_index ["Icon_Index"]]);

		this.normal_action = int.Parse (splits [Csv_Data.value_index ["Normal_Action"]]); 
		this.action_effect = splits [Csv_Data.value_index ["Action_Effect"]]; 
		this.evolve_to = String_Tool.prase_to_int_list(splits [Csv_Data.value_index ["Evolve_To"]], '|'); 
		this.evolve_from = int.Parse (splits [Csv_Data.value_index ["Evolve_From"]]); 
		this.evolve_level_request = int.Parse (splits [Csv_Data.value_index ["Evolve_Level_Require"]]); 
		this.evolve_cost = new Resource_Cost();
		this.evolve_cost.gold = int.Parse(splits [Csv_Data.value_index ["Evolve_Cost_Gold"]]);
		// The Glory column is stored in the cost's exp field.
		this.evolve_cost.exp = int.Parse(splits [Csv_Data.value_index ["Evolve_Cost_Glory"]]);
		this.evolve_cost.set_material_by_string(splits [Csv_Data.value_index ["Evolve_Cost_Material"]]);

		this.normal_SE = splits [Csv_Data.value_index ["Normal_SE"]];
		this.skill_SE = String_Tool.prase_to_string_list(splits [Csv_Data.value_index ["Skill_SE"]], '|');
		this.level_data_index = int.Parse (splits [Csv_Data.value_index ["Level_Data_Index"]]);
	}

	public bool has_tag(Define.Tag_type type_key) {
		return (bit_tag & (1<<(int)(type_key))) > 0;
	}

}
