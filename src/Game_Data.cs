/*
 * Holds the player's whole game state as static fields shared across the program, plus one
 * component instance created in the static constructor. new_game_data seeds a fresh profile with
 * resources, stock, four heroes, six fields, thirteen gods, map progress and god buffs. Formations
 * follow a plan-then-commit cycle: copy_to_formation_plan_list fills the planning list,
 * reset_is_for_battle_in_plan_tag marks its members, and reset_formation_list writes the marks
 * back into the army or arena flags. Reward strings are parsed by add_to_warehouse and
 * add_event_award and credited to stock or through the UI root manager.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class Game_Data : MonoBehaviour
{
	public static Game_Data game_data;
	private bool isInited;

	#region 玩家数据
	
	public static Tribe tribe = new Tribe();
	public static Stock warehouse_stock = new Stock();
	
	public static Dictionary<int, God> gods = new Dictionary<int, God>();
	/// <summary>
	/// Slots of equipped god ids. Values of zero or less mark empty slots, which reset_god_buffs
	/// skips.
	/// </summary>
	public static List<int> current_gods = new List<int> { 4, -1, -1 };

	public static Dictionary<int, Hero> heroes = new Dictionary<int, Hero>();
	public static List<int> the_army_hero_index = new List<int>();
	public static List<int> the_arena_hero_index = new List<int>();
	public static List<int> the_delete_hero_index = new List<int>();
	public static List<int> the_god_index = new List<int>();
	
	public static Map_Area current_map_area = new Map_Area(1, 1, 1);

	public static Dictionary<int, DiamondShop_Data> shop_diamon = new Dictionary<int, DiamondShop_Data>();
	public static Dictionary<int, Shop_Data> shop_data = new Dictionary<int, Shop_Data>();
	
	public static Dictionary<int, RiverGodInfo> river_data = new Dictionary<int, RiverGodInfo>();

	public static Dictionary<int, Pvp_rank_data> pvp_rank_data = new Dictionary<int, Pvp_rank_data>();
	public static Pvp_Info_data pvp_info_data;
	public static Pvp_Army_Data pvp_army_data;
	
	public static int pvp_target_id;

	public static Dictionary<int, Pvp_target_Data> pvp_target_Data = new Dictionary<int, Pvp_target_Data>();
	
	public static Pvp_Army_Data friend_pve_army_data;

	public static DateTime RequestFreePVPFreashTime = new DateTime();
	public static int PVPDiamondFreashCount = 0;

	public static double DoubleRewardExpiredTime;

	#endregion

	#region 种植相关属性

	public static List<Field> fields = new List<Field>();
	public static List<Field> friend_fields = new List<Field>();
	/// <summary>
	/// These three arrays are indexed by map difficulty minus one, one entry per difficulty.
	/// </summary>
	public static int[] MaxMapLevel = { 1, 0, 0 };
	public static int[] MaxMinLevel = { 1, 0, 0 };
	public static int[] CurrentUnlockLevel = { 1, 0, 0 };
	public static int FreeGoldFishingCount = 0;
	public static DateTime DiamondFishingTime;
	public static int GoldFishingCost = 0;
	/// <summary>
	/// Number of fields that start in the kSeed state in new_game_data. The remaining fields keep
	/// Field's default state.
	/// </summary>
	public static int FiedUnlockCount = 2;

	#endregion

	#region 好友相关

	public static int HeadIconId = 1;
	public static string HeroName;
	public static int TotalSignDay = 0;
	public static DateTime LastSignInTime;
	public static Dictionary<string, Model.DataModel.FriendsData> friends_list = new Dictionary<string, Model.DataModel.FriendsData>();
	public static Dictionary<int, Model.DataModel.FriendsData> friends_apply_list = new Dictionary<int, Model.DataModel.FriendsData>();
    public static Dictionary<string, Model.DataModel.FriendsData> recommend_friends_list = new Dictionary<string, Model.DataModel.FriendsData>();
    public static string pvp_friend_target_id;

	#endregion

	#region 邮件
    public static Dictionary<int, Mail_Data> mail_date = new Dictionary<int, Mail_Data>();
	#endregion

	#region 任务

	public static Dictionary<Define.Tutoral_Type, TutoralSData> tutor_data = new Dictionary<Define.Tutoral_Type, TutoralSData>();
	public static Dictionary<int, DaliyTask> daliytask = new Dictionary<int, DaliyTask>();
	public static Dictionary<int, ForeverTask> forevertask = new Dictionary<int, ForeverTask>();

	#endregion

	#region 主线任务

	public static Dictionary<int, int> last_rewarded_level = new Dictionary<int, int>();
	public static Dictionary<int, int> pass_level = new Dictionary<int, int>();

	#endregion

	#region 商店

	public static Dictionary<int, BlackMarketData> shop_blackmarket_data = new Dictionary<int, BlackMarketData>();
	
	public static DateTime FreashSundryShopTime = new DateTime();
	public static int DailyFreashCount = 0;
	#endregion

	public static List<int> sorted_hero_index = new List<int>();
	public static List<int> planning_formation_hero_index = new List<int>();

	public static Dictionary<int, float> god_buffs = new Dictionary<int, float>();

	public static Dictionary<int, Game_Notice> game_notice = new Dictionary<int, Game_Notice>();

    /// <summary>
    /// Runs before the first use of any static member. It needs the named scene object to exist
    /// then, because AddComponent is called on the result of GameObject.Find.
    /// </summary>
    static Game_Data()
    {
        GameObject sprite_root = GameObject.Find("XXX");
        game_data = sprite_root.AddComponent<Game_Data>();
    }

	public void init()
	{
		// Guard so repeated calls do nothing after the first.
		if (isInited) {
			return;
		}

		isInited = true;
	}
		
	/// <summary>
	/// Adds to the collections rather than replacing them, so it must run once. A second call makes
	/// heroes.Add and gods.Add throw on duplicate keys, and fields grows to twelve.
	/// </summary>
	public static void new_game_data()
	{
		tribe.level = 1;
		tribe.gold = 90000;
		tribe.exp = 90000;
		tribe.faith = 30000;
		tribe.diamond = 30000;
		
		// The stock loops start at index 1, so slot 0 is left untouched.
		for (int i = 1; i < Define.material_count; i++) {
			warehouse_stock.materials[i] = 100;
		}
		
		for (int i = 1; i < Define.item_count; i++) {
			warehouse_stock.items[i] = 10;
		}
		
		for (int i = 1; i < Define.totem_count; i++) {
			warehouse_stock.totems[i] = 10;
		}
		
		for (int i = 1; i < Define.fishes_count; i++) {
			warehouse_stock.fishes[i] = 00;
		}
		
		// Creates heroes 1 to 4, all of type 104 at level 1. Only hero 1 then joins the army with
		// its three skills at level 1.
		for (int i = 1; i <= 4; i++) {
			add_new_hero(i, 104, 1);
		}
		
		for (int i = 1; i <= 1; i++) {
			the_army_hero_index.Add(i);
			heroes[i].is_for_battle = true;
			heroes[i].is_for_battle_in_plan = true;
			heroes[i].skill_level[0] = 1;
			heroes[i].skill_level[1] = 1;
			heroes[i].skill_level[2] = 1;
		}

		// Builds six fields. With FiedUnlockCount at 2, indices 0 and 1 become kSeed.
		for (int i = 0; i < 6; i++)
		{
			Field field = new Field();
			if (i < FiedUnlockCount) {
				field.state = Define.Field_state.kSeed;
			}
			fields.Add(field);
		}

		
        // Sorting runs after the army is set, so hero 1 is placed first.
        sort_hero_list();

		for (int i = 1; i <= 13; i++)
		{
			God god = new God(0, 0);
			god.type = i;
			god.level = 1;
			gods.Add(i, god);
		}

	    // Indexes by difficulty minus one, so difficulty must be 1 to 3. If the stored max map is
	    // not above the current main index, it is raised to it, and past map 1 the sub-level
	    // resets to 1. Otherwise the sub-level is set to 5.
	    if (MaxMapLevel[current_map_area.difficulty - 1] <= current_map_area.main_index)
	    {
            MaxMapLevel[current_map_area.difficulty - 1] = current_map_area.main_index;
            if (current_map_area.main_index != 1)
            {
                MaxMinLevel[current_map_area.difficulty - 1] = 1;
            }
        }
	    else
	    {
	        MaxMinLevel[current_map_area.difficulty - 1] = 5;
	    }
	    // Must follow god creation, because reset_god_buffs looks up gods for every positive id in
	    // current_gods.
	    reset_god_buffs();
    }

	/// <summary>
	/// Copies the list, so edits to the plan leave the army and arena lists alone until
	/// reset_formation_list commits them.
	/// </summary>
	public static void copy_to_formation_plan_list(bool is_pvp = false)
	{
		if (is_pvp) {
			planning_formation_hero_index = new List<int>(the_arena_hero_index);
		}
	    else
	    {
            planning_formation_hero_index = new List<int>(the_army_hero_index);
        }
	}

	public static void add_new_hero(int hero_id, int hero_type = 1, int hero_level = 1)
	{
		// Dictionary.Add throws if the id already exists. dictionary_index mirrors the key so that
		// remove_hero(Hero) can find the entry.
		heroes.Add(hero_id, new Hero(hero_type, hero_level));
		heroes[hero_id].dictionary_index = hero_id;
	}

	public static void remove_hero(int hero_index)
	{
		heroes.Remove(hero_index);
	}

	public static void remove_hero(Hero hero)
	{
		heroes.Remove(hero.dictionary_index);
	}

	/// <summary>
	/// Builds sorted_hero_index in three blocks. First comes the active list for the mode (arena
	/// for pvp, army otherwise) in its stored order. Next come heroes in the other list that are
	/// exclusive to it. Last come the idle heroes. Only the last block is sorted, and every hero's
	/// sort_index is then set to its position.
	/// </summary>
	public static void sort_hero_list(bool is_pvp = false)
	{
		int count = 0;
		sorted_hero_index.Clear();
		
		if (is_pvp) {
			count = the_arena_hero_index.Count;
			for (int i = 0; i < count; i++) {
				sorted_hero_index.Add(the_arena_hero_index[i]);
			}

			count = the_army_hero_index.Count;
			for (int i = 0; i < count; i++) {
				if (heroes[the_army_hero_index[i]].is_for_battle && !heroes[the_army_hero_index[i]].is_for_pvp) {
					sorted_hero_index.Add(the_army_hero_index[i]);
				}
			}
		}
		else {
			count = the_army_hero_index.Count;
			for (int i = 0; i < count; i++) {
				sorted_hero_index.Add(the_army_hero_index[i]);
			}
			
			count = the_arena_hero_index.Count;
			for (int i = 0; i < count; i++) {
				if (!heroes[the_arena_hero_index[i]].is_for_battle && heroes[the_arena_hero_index[i]].is_for_pvp) {
					sorted_hero_index.Add(the_arena_hero_index[i]);
				}
			}
		}
		
		// count marks where the idle heroes begin, so the sort below leaves the formation heroes
		// in place.
		count = sorted_hero_index.Count;
		foreach (Hero hero in heroes.Values) {
			if (!hero.is_for_pvp && !hero.is_for_battle) {
				sorted_hero_index.Add(hero.dictionary_index);
			}
		}
		
		// Bubble sort on the tail, ordered by creature sort_index descending with ties broken by
		// level descending. Sort indices 2 then 5 are swapped to 5 then 2; equal indices with
		// levels 3 then 8 are swapped to 8 then 3.
		for (int i = 1; i <= sorted_hero_index.Count - count; i++) {
			for (int j = count; j < sorted_hero_index.Count - i; j++) {
				int current_hero_sort_index = Base_Data.creature[heroes[sorted_hero_index[j]].type].sort_index;
				int next_hero_sort_index = Base_Data.creature[heroes[sorted_hero_index[j + 1]].type].sort_index;
				if (current_hero_sort_index < next_hero_sort_index) {
					Common.swap_list_element<int>(ref sorted_hero_index, j, j + 1);
				} else if (current_hero_sort_index == next_hero_sort_index && heroes[sorted_hero_index[j]].level < heroes[sorted_hero_index[j + 1]].level) {
					Common.swap_list_element<int>(ref sorted_hero_index, j, j + 1);
				}
			}
		}
		
		for (int i = 0; i < heroes.Count; i++) {
			heroes[sorted_hero_index[i]].sort_index = i;
		}
	}

	public static void reset_is_for_battle_in_plan_tag()
	{
		// All flags are cleared first, so a hero dropped from the plan loses its mark.
		foreach (Hero hero in heroes.Values) {
			hero.is_for_battle_in_plan = false;
		}
		
		foreach (int hero_index in planning_formation_hero_index) {
			heroes[hero_index].is_for_battle_in_plan = true;
		}
	}

	public static void reset_formation_list(bool is_pvp = false)
	{
		// Locks on the type object while the flags and list are rewritten.
		lock (typeof(Game_Data))
		{
			if (is_pvp) {
				foreach (int hero_index in heroes.Keys) {
					heroes[hero_index].is_for_pvp = heroes[hero_index].is_for_battle_in_plan;
				}
				// Assigns the list reference itself. Afterwards the planning list and the
				// committed list are one object until copy_to_formation_plan_list replaces the
				// planning list with a new copy.
				the_arena_hero_index = planning_formation_hero_index;
			}
			else {
				foreach (int hero_index in heroes.Keys) {
					heroes[hero_index].is_for_battle = heroes[hero_index].is_for_battle_in_plan;
				}
				the_army_hero_index = planning_formation_hero_index;
			}
		}
	}

    /// <summary>
    /// Rebuilds god_buffs from scratch by summing the passive effect values of each equipped god at
    /// its level.
    /// </summary>
    public static void reset_god_buffs()
    {
		god_buffs.Clear();

	    foreach (int god_index in current_gods)
	    {
            if (god_index <= 0)
            {
                continue;
            }
			God god = gods[god_index];
            string[] buff_string = Singleton<ResourcesManager>.GetInstance().attackActionDatas[Base_Data.god[god.type].passive_buff][god.level].effectValues;
            
            foreach (string current_buff_string in buff_string)
            {
                // Each effect string has the form key_value, and values for the same key add up.
                // For example, "3_0.1" and "3_0.05" give god_buffs[3]=0.15. Invariant culture
                // keeps the decimal point independent of the device locale.
                string[] buff_string_pair = current_buff_string.Split('_');
                int key = int.Parse(buff_string_pair[0]);
                if (god_buffs.ContainsKey(key))
                {
                    god_buffs[key] += float.Parse(buff_string_pair[1], CultureInfo.InvariantCulture);
				}
				else
				{
                    god_buffs.Add(key, float.Parse(buff_string_pair[1], CultureInfo.InvariantCulture));
				}
            }
	    }
    }

	/// <summary>
	/// Keeps the ids from Define.enable_gods that the player owns, in that order, then sorts them
	/// by sort_index descending.
	/// </summary>
	public static void reset_god_list()
	{
		the_god_index.Clear();
	    foreach (int god_index in Define.enable_gods)
	    {
			if (gods.ContainsKey(god_index))
	        {
                the_god_index.Add(god_index);
	        }
	    }		
		
		// Bubble sort with a strict comparison, so gods with equal sort_index keep their relative
		// order.
		for (int i = 1; i < the_god_index.Count; i++) {
			for (int j = 0; j < the_god_index.Count - i; j++) {
				int current_god_sort_index = Base_Data.god[the_god_index[j]].sort_index;
				int next_god_sort_index = Base_Data.god[the_god_index[j + 1]].sort_index;
				if (current_god_sort_index < next_god_sort_index) {
					Common.swap_list_element<int>(ref the_god_index, j, j + 1);
				}
			}
		}

		Common.log("nnnnn:"+the_god_index.Count);
	}

	/// <summary>
	/// Credits at most one queued drop per call, so the queue drains over repeated calls.
	/// </summary>
	public static void add_drops_to_warehouse()
	{
		if (Define.monster_drops.Count <= 0) {
			return;
		}
		else
		{
			add_to_warehouse(Define.monster_drops.Dequeue());
		}
	}

	/// <summary>
	/// Parses a drop string of the form gold|exp|type_entry-count... For example, "50|10|1_3-2_7-1"
	/// adds 50 gold and 10 exp, then 2 of item 3 and 1 of item 7. Type 1 is items, 2 is materials
	/// and 3 is totems; other types are skipped.
	/// </summary>
	static void add_to_warehouse(string atw)
	{
		string[] data = atw.Split('|');
		int gold = int.Parse(data[0]);
		int exp = int.Parse(data[1]);
		Define.UI_Root_mngr.add_gold(gold);
		Define.UI_Root_mngr.add_exp(exp);
		for (int i = 2; i < data.Length; i++)
		{
			string[] current_data = data[i].Split('_');
			int type = int.Parse(current_data[0]);

			for (int j = 1; j < current_data.Length; j++)
			{
				switch (type)
				{
					case 1:
						string[] current_item_data = current_data[j].Split('-');
						int current_item_id = int.Parse(current_item_data[0]);
						int current_item_count = int.Parse(current_item_data[1]);
						// Only items handle a first-time id, by adding the entry and its new flag.
						// Materials and totems are updated through the indexer alone.
						if (warehouse_stock.items.ContainsKey(current_item_id))
						{
							warehouse_stock.items[current_item_id] += current_item_count;
                            warehouse_stock.item_is_new[current_item_id] = true;
						}
						else
						{
							warehouse_stock.items.Add(current_item_id, current_item_count);
                            warehouse_stock.item_is_new.Add(current_item_id, true);
						}
						break;

					case 2:
						string[] current_material_data = current_data[j].Split('-');
						int current_material_id = int.Parse(current_material_data[0]);
						int current_material_count = int.Parse(current_material_data[1]);
						warehouse_stock.materials[current_material_id] += current_material_count;
						break;

					case 3:
						string[] current_totem_data = current_data[j].Split('-');
						int current_totem_id = int.Parse(current_totem_data[0]);
						int current_totem_count = int.Parse(current_totem_data[1]);
                        warehouse_stock.totems[current_totem_id] += current_totem_count;
						warehouse_stock.totem_is_new[current_totem_id] = true;
					    // Totem drops also raise the shared new-totem red-dot flag.
					    Red_Dot.has_new_totem = true;
						break;
				}
			}
		}
	}

	/// <summary>
	/// Parses an award string of entries joined by '|', each split on '_' as type_value. For types
	/// 0 to 2 the value is the amount of gold, exp or diamonds. For types 3 to 6 it is an id,
	/// followed by an optional count that defaults to 1. For example, "0_500|6_12_3" gives 500 gold
	/// and 3 of item 12.
	/// </summary>
	public static void add_event_award(string award_string)
	{
		// An empty string grants nothing.
		if (award_string.Length <= 0) {
			return;
		}
		string[] current_data = award_string.Split('|');
		for (int i = 0; i < current_data.Length; i++)
        {
			string[] current = current_data[i].Split('_');
			int current_type = int.Parse(current[0]);
			int type_id = int.Parse(current[1]);
			switch (current_type) {
				case 0:
					Define.UI_Root_mngr.add_gold(type_id);
					break;
				case 1:
					Define.UI_Root_mngr.add_exp(type_id);
					break;
				case 2:
					Define.UI_Root_mngr.add_diamond(type_id);
					break;
				case 3:
					int current_reward_fish_id = 1;
					// Despite the variable name, the third field here is the count added, not an
					// id.
					if (current.Length > 2) {
						current_reward_fish_id = int.Parse(current[2]);
					}
                    warehouse_stock.fishes[type_id] += current_reward_fish_id;
					break;
				case 4:
					int current_reward_totem_id = 1;
					if (current.Length > 2) {
						current_reward_totem_id = int.Parse(current[2]);
					}
					warehouse_stock.totems[type_id] += current_reward_totem_id;
					Red_Dot.has_new_totem = true;
					break;
				case 5:
					int current_reward_material_id = 1;
					if (current.Length > 2) {
						current_reward_material_id = int.Parse(current[2]);
					}
					warehouse_stock.materials[type_id] += current_reward_material_id;
					break;
				case 6:
					int current_reward_item_id = 1;
					if (current.Length > 2) {
						current_reward_item_id = int.Parse(current[2]);
					}

                    if (warehouse_stock.items.ContainsKey(type_id))
                    {
                        warehouse_stock.items[type_id] += current_reward_item_id;
                        warehouse_stock.item_is_new[type_id] = true;
					}
					else
					{
                        warehouse_stock.items.Add(type_id, current_reward_item_id);
                        warehouse_stock.item_is_new.Add(type_id, true);
					}
					// Item awards raise the new-item red-dot flag even when the item already
					// existed.
					Red_Dot.has_new_item = true;
					break;
			}
        }
    }

    public static void save_daliytask(Define.DaliyTaskType type, int count = 1)
	{
		int id = (int)type;
		// The indexer throws if no daily task has this type's id.
		DaliyTask task = daliytask[id];
		task.count += count;
		Common.log(type + "/" + count + "/" + task.count);
	}

	public static void save_foevertask(Define.ForEverTaskType type, int count = 1)
	{
		int id = (int)type;
		// Matches on each task's id field rather than the dictionary key, so every task with that
		// id gets the increment.
		foreach (ForeverTask task in forevertask.Values)
		{
			if (task.id == id)
			{
				task.count += count;
			}
		}
	}

	public static void save_level_pass(int def, int map, int level)
	{
		// Flattens progress to five levels per map. Map 3, level 2 gives (3-1)*5+2=12, stored
		// under the difficulty key def.
		pass_level[def] = (map - 1) * 5 + level;
	}
}

/// <summary>
/// Value type for one notice entry, stored in game_notice under an int key.
/// </summary>
public struct Game_Notice
{
	// 公告索引
	public int index { get; set; }
	// 公告标题
	public string title { get; set; }
	// 公告详细内容
	public string content { get; set; }
	// 公告入库时间
	public string date { get; set; }
}
