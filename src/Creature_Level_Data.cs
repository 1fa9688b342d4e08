/*
 * Holds one row of per-level creature stats. index is the creature's index, not a unique row id,
 * and level holds the level, so a creature has many rows. Fractional columns are converted to
 * integer attribute values as they are parsed, and upgrade costs go into a Resource_Cost.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class Creature_Level_Data : Csv_Data 
{
	public Creature_Level_Data() : base() {}

	public int level;
	public Dictionary<Define.Attribute_type, int> base_attribute{get;set;}
	public Resource_Cost upgrade_cost{get;set;}
	public List<int> default_skill_level{get;set;}
	public int fight_power {get; set;}

	public override void parse_with_string (string data_string) 
	{
		string[] splits = data_string.Split (',');

		this.index = int.Parse (splits [Csv_Data.value_index ["Creature_Index"]]);
		this.level = int.Parse (splits [Csv_Data.value_index ["Level_Index"]]);
		this.base_attribute = new Dictionary<Define.Attribute_type, int> ();

		this.base_attribute.Add (Define.Attribute_type.Armor_Rating, 
			int.Parse (splits [Csv_Data.value_index ["Armor_Rating"]]));
		this.base_attribute.Add (Define.Attribute_type.Attack_Speed, 
			Mathf.RoundToInt(float.Parse (splits [Csv_Data.value_index ["Attack_Speed"]], CultureInfo.InvariantCulture)*1000));
		float ratio = float.Parse (splits [Csv_Data.value_index ["Critical_Chance"]], CultureInfo.InvariantCulture);
		// The chance is converted to a rating, r/(1−r) × 1000. For example, 0.2 gives 1000 × 0.2 /
		// 0.8 = 250.
		this.base_attribute.Add (Define.Attribute_type.Critical_Chance, 
			Mathf.RoundToInt (1000*ratio/(1.0f - ratio)));
			ratio = float.Parse (splits [Csv_Data.value_index ["Evade_Chance"]], CultureInfo.InvariantCulture);
		this.base_attribute.Add (Define.Attribute_type.Evade_Chance, 
			Mathf.RoundToInt (1500*ratio/(1.0f - ratio)));
		this.base_attribute.Add (Define.Attribute_type.Hit_Point, 
			int.Parse (splits [Csv_Data.value_index ["Hit_Point"]]));
		this.base_attribute.Add (Define.Attribute_type.Magic_Damage, 
			int.Parse (splits [Csv_Data.value_index ["Magic_Damage"]]));
		this.base_attribute.Add (Define.Attribute_type.Physical_Damage, 
			int.Parse (splits [Csv_Data.value_index ["Physical_Damage"]]));
		this.base_attribute.Add (Define.Attribute_type.Spell_Resistance, 
			int.Parse (splits [Csv_Data.value_index ["Spell_Resistance"]]));
			
		this.upgrade_cost = new Resource_Cost();
		this.upgrade_cost.gold = int.Parse(splits [Csv_Data.value_index ["Upgrade_Cost_Gold"]]);
		this.upgrade_cost.exp = int.Parse(splits [Csv_Data.value_index ["Upgrade_Cost_Glory"]]);
		this.upgrade_cost.set_material_by_string(splits [Csv_Data.value_index ["Upgrade_Cost_Material"]]);

		this.default_skill_level = String_Tool.prase_to_int_list(splits [Csv_Data.value_index ["Default_Skill_Level"]], '|');
		this.fight_power = int.Parse(splits [Csv_Data.value_index ["Fight_Power"]]);
	}
}
