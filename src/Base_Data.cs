/*
 * Loads game configuration tables from CSV text assets under Resources into static dictionaries
 * and exposes them through static properties and lookup methods. A static constructor attaches the
 * single instance to a scene object, and init starts the load_all_data coroutine, which reads one
 * table per frame. Each reader splits the asset into lines, uses the header line to set Csv_Data's
 * shared column lookup, then parses each row into a record keyed by its index, or nested by map,
 * stage and difficulty, terrain layer or creature level. Derived indexes (sort order, totem class
 * and level, boss map, forever task key, tutorial type) are built from tables already loaded, so
 * their order in the coroutine matters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Base_Data : MonoBehaviour {

	/// <summary>
	/// Set by the static constructor; the tables themselves are static and shared, not held per
	/// instance.
	/// </summary>
	public static Base_Data base_data;

	/// <summary>
	/// Guards init so the coroutine runs once; a second load would Add keys already present and
	/// throw.
	/// </summary>
	private bool isInited = false;


	private static Dictionary<int, Creature_Data> creature_data = new Dictionary<int, Creature_Data>();
	/// <summary>
	/// Creature id, then level, to that level's row; filled from the boss, hero and monster files
	/// together.
	/// </summary>
	private static Dictionary<int, Dictionary<int, Creature_Level_Data>> creature_level_data = new Dictionary<int, Dictionary<int, Creature_Level_Data>>();
	private static Dictionary<int, Fish_Data> fish_data = new Dictionary<int, Fish_Data>();

	private static Dictionary<string, Tutoral_Data> tutoral_data = new Dictionary<string, Tutoral_Data>();
	private static Dictionary<string, Tutoral_Step_Data> tutoral_step_data = new Dictionary<string, Tutoral_Step_Data> ();

	private static Dictionary<int, Item_Data> item_data = new Dictionary<int, Item_Data>();
	private static Dictionary<int, Material_Data> material_data = new Dictionary<int, Material_Data>();
	private static Dictionary<int, Totem_Data> totem_data = new Dictionary<int, Totem_Data>();
	/// <summary>
	/// Sort index to record index, built from fish_data after it loads; the item and material maps
	/// below work the same way.
	/// </summary>
	private static Dictionary<int, int> fish_index_by_sort = new Dictionary<int, int>();
	private static Dictionary<int, int> item_index_by_sort = new Dictionary<int, int>();
	private static Dictionary<int, int> material_index_by_sort = new Dictionary<int, int>();
	/// <summary>
	/// Totem class, then totem level, to the totem's index.
	/// </summary>
	private static Dictionary<int, Dictionary<int, int>> totem_index_by_class_and_level = new Dictionary<int, Dictionary<int, int>>();

	private static Dictionary<int, God_Data> god_data = new Dictionary<int, God_Data>();

	private static Dictionary<int, GodUpgradeCFG> god_upgreate_data = new Dictionary<int, GodUpgradeCFG>();

	/// <summary>
	/// Keyed by map index, then stage index, then difficulty index; the boss and monster tables
	/// below use the same nesting.
	/// </summary>
	private static Dictionary<int, Dictionary<int, Dictionary<int, Map_Area_Data>>> map_area_data = new Dictionary<int, Dictionary<int, Dictionary<int, Map_Area_Data>>> ();
	private static Dictionary<int, Dictionary<int, Dictionary<int, Map_Boss_Data>>> map_boss_data = new Dictionary<int, Dictionary<int, Dictionary<int, Map_Boss_Data>>> ();
	private static Dictionary<int, Dictionary<int, Dictionary<int, Map_Monster_Data>>> map_monster_data = new Dictionary<int, Dictionary<int, Dictionary<int, Map_Monster_Data>>> ();
	private static Dictionary<int, Monster_Pool_Data> monster_pool_data = new Dictionary<int, Monster_Pool_Data> ();
	/// <summary>
	/// Terrain index, then layer.
	/// </summary>
	private static Dictionary<int, Dictionary<int, Terrain_Data>> terrain_data = new Dictionary<int, Dictionary<int, Terrain_Data>> ();

	private static Dictionary<int, Plant_Data> plant_data = new Dictionary<int, Plant_Data>();

	private static Dictionary<int, Skill_Data> skill_data = new Dictionary<int, Skill_Data>();

	private static Dictionary<int, Sign_Data> sign_data = new Dictionary<int, Sign_Data>();


	/// <summary>
	/// Three task tables with one row type, chosen by number in get_riverdata_by_id.
	/// </summary>
	private  static Dictionary<int, RiverGodTask_Data> rivergod_1_task_data = new Dictionary<int, RiverGodTask_Data>();
	private static Dictionary<int, RiverGodTask_Data> rivergod_2_task_data = new Dictionary<int, RiverGodTask_Data>();
	private static Dictionary<int, RiverGodTask_Data> rivergod_3_task_data = new Dictionary<int, RiverGodTask_Data>();

	private static Dictionary<int, RiverGodFinishedReward_Data> rivergod_finished_reward_data = new Dictionary<int, RiverGodFinishedReward_Data> ();


	//BossCD
	private static Dictionary<string, BossCd_Data> boss_cd_data = new Dictionary<string, BossCd_Data>();

	//Event
	private static Dictionary<int, Event_Data> event_data = new Dictionary<int, Event_Data> ();

	//Talent
	private static Dictionary<int, Talent_Data> talent_data = new Dictionary<int, Talent_Data> ();

	//DaliyTask
	private static Dictionary<int, DaliyTask_Data> daliytask_data = new Dictionary<int, DaliyTask_Data> ();

	//ForeverTask
	private static Dictionary<string, ForeverTask_Data> forevertask_data = new Dictionary<string, ForeverTask_Data> ();

	//BlackMarketCfg
	private static Dictionary<int, BlackMarket_Data> blackmarket_data = new Dictionary<int, BlackMarket_Data> ();
	//BlackMarketFreashCfg
	private static Dictionary<int, BlackMarketFreash_Data> blackmarketfreash_data = new Dictionary<int, BlackMarketFreash_Data> ();

	//ConfirmedShopCFG;
	private static Dictionary<int, ConfirmedShop_Data> confirmedshop_data = new Dictionary<int, ConfirmedShop_Data>();

	//DiamondShopCfg
	private static Dictionary<int, DiamondCSV_Data> diamondshop_data = new Dictionary<int, DiamondCSV_Data>();

	//DismisseHeroCFG;
	private static Dictionary<int, DismisseHero_Data> dismissehero_data = new Dictionary<int, DismisseHero_Data> ();

	//TribeLevelUpdateCfg
	private static Dictionary<int, TribeLevelUpdate_Data> tribeLevelUpdate_Data = new Dictionary<int, TribeLevelUpdate_Data>();

	//tribeUpdateCfg
	private static Dictionary<int, TribeUpdate_Data> tribeUpdate_Data = new Dictionary<int, TribeUpdate_Data>();

	//StrikeCost
	private static Dictionary<int, Riad_Data> riad_Data = new Dictionary<int, Riad_Data>();
	//PvpCost
	private static Dictionary<int, PvpCost_Data> pvpcost_Data = new Dictionary<int, PvpCost_Data>();

	/// <summary>
	/// Int-keyed staging tables for the tutorial rows; load_tutoral_data re-keys their contents
	/// into the string-keyed tables.
	/// </summary>
	private static Dictionary<int, Tutoral_Data> tutoral_data_temp = new Dictionary<int, Tutoral_Data>();
	private static Dictionary<int, Tutoral_Step_Data> tutoral_step_data_temp = new Dictionary<int, Tutoral_Step_Data>();
	/// <summary>
	/// Runs once, before the first use of any static member of Base_Data, so merely reading a table
	/// property creates the component. It finds a scene object by name and adds this component to
	/// it; if Find returns null, the AddComponent call throws and the type initializer fails,
	/// leaving the class unusable.
	/// </summary>
	static Base_Data()
	{
		var show = GameObject.Find ("XXX");
		base_data = show.AddComponent<Base_Data> ();
	}
	/// <summary>
	/// Returns at once while the coroutine fills the tables over the following frames; there is no
	/// completion flag, so code that reads a table before the coroutine ends can find it empty or
	/// missing keys.
	/// </summary>
	public void init()
	{
		if (isInited) 
		{
			return;
		}
		// Set before StartCoroutine so a call made while loading is still in progress also returns
		// early.
		isInited = true;
		StartCoroutine (load_all_data());
	}
	/// <summary>
	/// Reads every table, yielding one frame between steps so the work is spread out instead of
	/// stalling a single frame.
	/// </summary>
	private IEnumerator load_all_data()
	{
		yield return null;
		read_new_data<Creature_Data> ("Data/Creature/Without_Level_Data", ref creature_data);
		yield return null;
		// The three level files merge into creature_level_data; the same creature id and level in
		// two of them makes Add throw.
		read_creature_level_data ("Data/Creature/By_Level_Data_Boss");
		yield return null;
		read_creature_level_data ("Data/Creature/By_Level_Data_Hero");
		yield return null;
		read_creature_level_data ("Data/Creature/By_Level_Data_Monster");
		yield return null;
		read_new_data<Fish_Data> ("Data/Fish/Fish_Data", ref fish_data);
		yield return null;
		read_new_data<Item_Data> ("Data/Item/ItemCFG", ref item_data);
		yield return null;
		read_new_data<Material_Data> ("Data/Material/Material_Data", ref material_data);
		yield return null;
		read_new_data<Totem_Data> ("Data/Totem/Totem_Data", ref totem_data);
		yield return null;
		// Index building must follow the reads above, since it walks the loaded records.
		set_index_by_sort<Fish_Data> (ref fish_data, ref fish_index_by_sort);
		yield return null;
		set_index_by_sort<Item_Data> (ref item_data, ref item_index_by_sort);
		yield return null;
		set_index_by_sort<Material_Data> (ref material_data, ref material_index_by_sort);
		yield return null;
		// Needs totem_data, read four steps earlier.
		set_totem_index_by_class_and_level ();
		yield return null;
		read_new_data<God_Data> ("Data/God/God_Data", ref god_data);
		yield return null;

		read_new_data<GodUpgradeCFG> ("Data/God/GodUpgradeCFG", ref god_upgreate_data);
		yield return null;

		read_map_csv_data<Map_Area_Data> ("Data/Map_Area/Drop_Data", ref map_area_data);
		yield return null;
		read_map_csv_data<Map_Boss_Data> ("Data/Map_Area/Boss_Data", ref map_boss_data);
		yield return null;
		read_map_csv_data<Map_Monster_Data> ("Data/Map_Area/Monster_Data", ref map_monster_data);
		yield return null;
		read_new_data<Monster_Pool_Data> ("Data/Map_Area/Monster_Pool", ref monster_pool_data);
		yield return null;
		read_terrain_data ("Data/Terrain_BG/Terrain_BG_Data");
		yield return null;
		read_new_data<Plant_Data> ("Data/Plant/Plant_Data", ref plant_data);
		yield return null;
		read_new_data<Skill_Data> ("Data/Skill/Skill_Data", ref skill_data);
		yield return null;
		read_new_data<Sign_Data> ("Data/Sign/SignInInfoCFG", ref sign_data);
		yield return null;
		read_new_data<RiverGodTask_Data> ("Data/RiverGod/RiverGodTask1CFG", ref rivergod_1_task_data);
		yield return null;
		read_new_data<RiverGodTask_Data> ("Data/RiverGod/RiverGodTask2CFG", ref rivergod_2_task_data);
		yield return null;
		read_new_data<RiverGodTask_Data> ("Data/RiverGod/RiverGodTask3CFG", ref rivergod_3_task_data);
		yield return null;
		read_new_data<RiverGodFinishedReward_Data> ("Data/RiverGod/RiverGodFinishedRewardCFG", ref rivergod_finished_reward_data);
		yield return null;
		read_new_data<Event_Data> ("Data/Event/Event_Data", ref event_data);
		yield return null;
		read_new_data<Talent_Data> ("Data/Talent/Talent_Data", ref talent_data);
		yield return null;
		read_new_data<DaliyTask_Data> ("Data/Task/DailyTaskCFG",ref daliytask_data);
		yield return null;
		// These three steps re-key an int-keyed table by a string or composite key.
		load_forever_info ();
		yield return null;
		load_tutoral_data ();
		yield return null;
		load_boss_cd ();
		yield return null;
		read_new_data<BlackMarket_Data> ("Data/Shop/BlackMarketCFG", ref blackmarket_data);
		yield return null;
		read_new_data<BlackMarketFreash_Data> ("Data/Shop/BlackMarketFreashCFG", ref blackmarketfreash_data);
		yield return null;
		read_new_data<ConfirmedShop_Data> ("Data/Shop/ConfirmedShopCFG", ref confirmedshop_data);
		yield return null;
		read_new_data<TribeLevelUpdate_Data> ("Data/Tribe/TribeLevelUpdateCFG", ref tribeLevelUpdate_Data);
		yield return null;
		read_new_data<TribeUpdate_Data> ("Data/Tribe/TribeUpdateCFG", ref tribeUpdate_Data);
		yield return null;
		read_new_data<DismisseHero_Data> ("Data/DismisseHero/DismisseHeroCFG", ref dismissehero_data);
		yield return null;
		read_new_data<Riad_Data> ("Data/StrikeCost/StrikeCostCFG", ref riad_Data);
		yield return null;
		read_new_data<PvpCost_Data> ("Data/PvpCost/FightFreashCostCFG", ref pvpcost_Data);
		yield return null;
		load_diamon_data ();
		yield return null;
	}
	private void load_diamon_data()
	{
		read_new_data<DiamondCSV_Data> ("Data/Shop/DiamondShopCFG",ref diamondshop_data);
	}
	private void load_boss_cd()
	{
		// Cleared first, then refilled; keys are the map_id strings, so two rows for one map make
		// Add throw.
		boss_cd_data.Clear ();
		// Rows are first read keyed by their index column, since read_new_data takes an int-keyed
		// dictionary.
		var temp = new Dictionary<int, BossCd_Data> ();
		read_new_data<BossCd_Data> ("Data/BossCd/BossCD", ref temp);
		foreach (var obj in temp.Values) {
			boss_cd_data.Add(obj.map_id,obj);

		}
	}

	private void load_forever_info()
	{
		forevertask_data.Clear ();
		var temp = new Dictionary<int, ForeverTask_Data> ();
		read_new_data<ForeverTask_Data> ("Data/Task/ForeverTaskCFG", ref temp);
		foreach (var obj in temp.Values) {
			// Composite key: Id 3 and SubId 2 give "3_2"; a repeated pair throws on Add.
			string key = obj.Id + "_" + obj.SubId;
			forevertask_data.Add(key,obj);
		}
	}

	private void load_tutoral_data()
	{
		// The staging dictionaries are static and never cleared, so a second call would Add the
		// same indexes again and throw.
		read_new_data<Tutoral_Data> ("Data/Tutoral/Tutoral_Data", ref tutoral_data_temp);
		read_new_data<Tutoral_Step_Data> ("Data/Tutoral/Tutoral_Step_Data", ref tutoral_step_data_temp);
		foreach (var obj in tutoral_data_temp.Values) {
			// Re-keyed by the type string and, below, by des_key; a duplicate of either throws.
			tutoral_data.Add (obj.type,obj);
		}		
		foreach (var obj in tutoral_step_data_temp.Values) {
			tutoral_step_data.Add (obj.des_key, obj);		
		}
	}

	/// <summary>
	/// Loads a TextAsset by Resources path and splits it on carriage returns only, so with CRLF
	/// endings each line after the first starts with '\n', which the parsers strip. A missing asset
	/// leaves data null and ToString throws.
	/// </summary>
	private List<string> read_file_and_return_string_list(string path)
	{
		TextAsset data = Resources.Load (path, typeof(TextAsset)) as TextAsset;
		List<string> lines = new List<string> (data.ToString ().Split ('\r'));
		return lines;
	}
	/// <summary>
	/// Removes every whitespace character from the row, including the leading '\n' and any spaces
	/// inside values, then lets the record type parse the comma-separated fields.
	/// </summary>
	private T prase_string_to_data<T>(string data_string) where T : Csv_Data, new()
	{
		var rgx = new System.Text.RegularExpressions.Regex("\\s");
		data_string = rgx.Replace(data_string, string.Empty);
		T data = new T ();
		data.parse_with_string (data_string);
		return data;
	}
	/// <summary>
	/// Same steps as prase_string_to_data, for records carrying map, stage and difficulty indexes.
	/// </summary>
	private T prase_string_to_map_data<T>(string data_string) where T : Csv_Data_With_Map_Index, new()
	{
		var rgx = new System.Text.RegularExpressions.Regex("\\s");
		data_string = rgx.Replace(data_string, string.Empty);
		T data = new T ();
		data.parse_with_string (data_string);
		return data;
	}
	/// <summary>
	/// Reads tables keyed by one int index. The header row sets the shared static column lookup, so
	/// each read must finish before the next begins. Rows 1 to Count-2 are parsed: "H\rA\rB\r"
	/// splits into H, A, B and an empty tail, and only A and B are read, so every row, the last
	/// included, needs a trailing '\r'. A repeated index makes Add throw.
	/// </summary>
	private void read_new_data<T>(string path, ref Dictionary<int, T> the_list) where T : Csv_Data, new()
	{
		var lines = read_file_and_return_string_list (path);
		Csv_Data.init_value_index (lines [0]);
		
		for (int i = 1; i < lines.Count - 1; i++) 
		{
			T data = prase_string_to_data<T> (lines [i]);
			the_list.Add (data.index, data);
		}
		
	}
	/// <summary>
	/// Builds map index, then stage index, then difficulty index, creating inner dictionaries on
	/// first sight. Rows (1,1,1), (1,1,2) and (1,2,1) give map 1 two stages, the first with two
	/// difficulties; a repeated triple throws.
	/// </summary>
	private void read_map_csv_data<T>(string path, ref Dictionary<int, Dictionary<int, Dictionary<int, T>>> data) where T : Csv_Data_With_Map_Index, new()
	{
		var lines = read_file_and_return_string_list (path);
		Csv_Data.init_value_index (lines [0]);
		
		for (int i = 1; i < lines.Count - 1; i++) 
		{
			T temp_data = prase_string_to_map_data<T> (lines [i]);
			if (!data.ContainsKey (temp_data.index)) 
			{
				data.Add (temp_data.index, new Dictionary<int, Dictionary<int, T>> ());
			}
			if (!data [temp_data.index].ContainsKey (temp_data.stage_index)) 
			{
				data [temp_data.index].Add (temp_data.stage_index, new Dictionary<int, T> ());
			}
			data [temp_data.index] [temp_data.stage_index].Add (temp_data.diff_index, temp_data);
		}
	}
	/// <summary>
	/// Groups terrain rows by index, then layer, over the same row range as read_new_data; a
	/// repeated index and layer pair throws.
	/// </summary>
	private void read_terrain_data( string path)
	{
		var lines = read_file_and_return_string_list (path);
		Csv_Data.init_value_index (lines [0]);
		
		for (int i = 1; i < lines.Count - 1; i++) 
		{
			Terrain_Data data = prase_string_to_data<Terrain_Data> (lines [i]);
			if (!terrain_data.ContainsKey (data.index)) 
			{
				terrain_data.Add (data.index,new Dictionary<int,Terrain_Data>());
			}
			terrain_data [data.index].Add (data.layer, data);
		}
	}
	/// <summary>
	/// Adds to creature_level_data without clearing it, which lets the three creature files share
	/// one table.
	/// </summary>
	private void read_creature_level_data(string path)
	{
		var lines = read_file_and_return_string_list (path);
		Csv_Data.init_value_index (lines [0]);
		
		for (int i = 1; i < lines.Count - 1; i++) 
		{
			Creature_Level_Data data = prase_string_to_data<Creature_Level_Data> (lines [i]);
			if (!creature_level_data.ContainsKey (data.index)) 
			{
				creature_level_data.Add (data.index, new Dictionary<int, Creature_Level_Data>());
			}
			creature_level_data [data.index].Add (data.level,data);
		}
	}
	/// <summary>
	/// Reverse lookup from totem class and level to the totem's index; a repeated class and level
	/// pair throws.
	/// </summary>
	private void set_totem_index_by_class_and_level()
	{
		foreach (var totem_data_temp in totem_data.Values) {
			if(!totem_index_by_class_and_level.ContainsKey(totem_data_temp.totem_class))
			{
				totem_index_by_class_and_level.Add(totem_data_temp.totem_class,new Dictionary<int,int>());
			}
			totem_index_by_class_and_level[totem_data_temp.totem_class].Add(totem_data_temp.totem_level,totem_data_temp.index);
		}
	}
	/// <summary>
	/// Maps each record's sort_index to its index; a repeated sort_index throws.
	/// </summary>
	private void set_index_by_sort<T>(ref Dictionary<int, T> source, ref Dictionary<int, int> result) where T : Csv_Data_With_Sort_Index
	{
		foreach (var data in source.Values) 
		{
			result.Add (data.sort_index, data.index);
		}
	}
	/// <summary>
	/// This and the properties below return the shared static dictionary itself, not a copy, so a
	/// caller's changes affect every reader.
	/// </summary>
	public static Dictionary<int, Creature_Data> creature
	{
		get
		{
			return creature_data;
		}
	}
	public static Dictionary<int, Dictionary<int,Creature_Level_Data>> creature_level
	{
		get
		{
			return creature_level_data;
		}
	}

	public static Dictionary<int,Fish_Data> fish
	{
		get 
		{
			return fish_data;
		}
	}

	public static Dictionary<int, Item_Data> item
	{
		get
		{
			return item_data;
		}
	}
	public static Dictionary<int, Material_Data> material
	{
		get
		{
			return material_data;
		}
	}
	public static Dictionary<int, Totem_Data> totem
	{
		get
		{
			return totem_data;
		}
	}

	public static Dictionary<int,Riad_Data> riadData
	{
		get
		{
			return riad_Data;
		}
	}

	/// <summary>
	/// An unknown sort index throws KeyNotFoundException; the item, material and totem lookups
	/// below do the same.
	/// </summary>
	public static int get_fish_index_by_sort_index(int sort_index)
	{
		return fish_index_by_sort [sort_index];
	}
	public static int get_item_index_by_sort_index(int sort_index)
	{
		return item_index_by_sort [sort_index];
	}
	public static int get_material_index_by_sort_index(int sort_index)
	{
		return material_index_by_sort [sort_index];
	}
	public static int get_totem_index_by_class_and_level(int class_index, int level)
	{
		return totem_index_by_class_and_level [class_index] [level];
	}

	public static Dictionary<int, God_Data> god
	{
		get
		{
			return god_data;
		}
	}
	public static Dictionary<int, GodUpgradeCFG> god_upgerade
	{
		get
		{
			return god_upgreate_data;
		}
	}
	public static Dictionary<int, Dictionary<int, Dictionary<int, Map_Area_Data>>> map_area
	{
		get
		{
			return map_area_data;
		}
	}
	public static Dictionary<int, Dictionary<int, Dictionary<int, Map_Boss_Data>>> map_boss
	{
		get
		{
			return map_boss_data;
		}
	}
	public static Dictionary<int, Dictionary<int, Dictionary<int, Map_Monster_Data>>> map_monster
	{
		get
		{
			return map_monster_data;
		}
	}
	public static Dictionary<int, Monster_Pool_Data> monster_pool
	{
		get
		{
			return monster_pool_data;
		}
	}
	public static Dictionary<int, Plant_Data> plant
	{
		get
		{
			return plant_data;
		}
	}
	public static Dictionary<int, Skill_Data> skill
	{
		get
		{
			return skill_data;
		}
	}
	public static Dictionary<int, Dictionary<int, Terrain_Data>> terrain
	{
		get
		{
			return terrain_data;
		}
	}
	public static Dictionary<string, Tutoral_Data> tutor
	{
		get
		{
			return tutoral_data;
		}
	}
	public static Dictionary<string, Tutoral_Step_Data> tutor_step
	{
		get
		{
			return tutoral_step_data;
		}
	}

	public static Dictionary<int, Sign_Data> sign
	{
		get 
		{
			return sign_data;
		}
	}

	public static Dictionary<int,DismisseHero_Data> dismisseHeroData
	{
		get 
		{
			return dismissehero_data;
		}
	}

	/// <summary>
	/// Picks one of three task tables by table_id 1 to 3; any other table_id returns null, while an
	/// unknown task_id in a valid table throws.
	/// </summary>
	public static RiverGodTask_Data get_riverdata_by_id(int table_id, int task_id)
	{
		switch(table_id)
		{
		case 1:
			return rivergod_1_task_data[task_id];
		case 2:
			return rivergod_2_task_data[task_id];
		case 3:
			return rivergod_3_task_data[task_id];
		default:
			return null;
		}
	}

	public static Dictionary<int, RiverGodFinishedReward_Data> rivergod_reward_data
	{
		get
		{
			return rivergod_finished_reward_data;
		}
	}

	public static Dictionary<int, Event_Data> game_event
	{
		get {	
			return event_data;		
		}
	}

	public static Dictionary<int, Talent_Data> talent
	{
		get 
		{
			return talent_data;
		}
	}
	public static Dictionary<int, DaliyTask_Data> daliy_task
	{
		get
		{
			return daliytask_data;
		}
	}
	public static Dictionary<string,ForeverTask_Data> foever_task
	{
		get
		{
			return forevertask_data;
		}
	}
	public static Dictionary<string,BossCd_Data> bossCd_Data
	{
		get
		{
			return boss_cd_data;
		}
	}
	public static Dictionary<int, BlackMarket_Data> blackmarketData
	{
		get
		{
			return blackmarket_data;
		}
	}
	public static Dictionary<int, BlackMarketFreash_Data> blackmarketfreashData
	{
		get
		{
			return blackmarketfreash_data;
		}
	}
	public static Dictionary<int, ConfirmedShop_Data> confirmedshopData
	{
		get
		{
			return confirmedshop_data;
		}
	}
	public static Dictionary<int,TribeLevelUpdate_Data>tribeLevelUpdateData
	{
		get
		{
			return tribeLevelUpdate_Data;
		}
	}
	public static Dictionary<int,TribeUpdate_Data>tribeUpdateData
	{
		get
		{
			return tribeUpdate_Data;
		}
	}
	public static Dictionary<int,PvpCost_Data>pvpcostData
	{
		get
		{
			return pvpcost_Data;
		}
	}
	public static Dictionary<int, DiamondCSV_Data> diamondshopData
	{
		get
		{
			return diamondshop_data;
		}
	}
	/// <summary>
	/// Counts stage entries under main_index in the drop table only; map 1 with stages 1 and 2
	/// returns 2. An unknown main_index throws.
	/// </summary>
	public static int get_map_stage_count(int main_index)
	{
		return map_area_data[main_index].Count;
	}

	/// <summary>
	/// Returns the cooldown for a map name, or 0 when boss_cd_data has no entry for it.
	/// </summary>
	public static int get_bossCd_bymapId(string map)
	{
		if(boss_cd_data.ContainsKey(map))
		{
			return boss_cd_data[map].cd;
		}
		return 0;
	}
}
