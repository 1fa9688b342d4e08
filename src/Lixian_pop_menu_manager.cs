/*
 * Shows and applies the rewards gathered while the player was away. init takes the absence in
 * minutes and a reward string. It formats the time and map name, adds gold, exp, items, materials
 * and totems to the tribe and warehouse, and shows the total count plus a count per quality. An
 * empty reward string, or a running tutorial, closes the popup instead of leaving it open.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SimpleJSON;


public class Lixian_pop_menu_manager : MonoBehaviour {

    public RectTransform bgRect;

	public Text timeText;
	public Text mapText;
	public Text itemText;
	public Text goldText;
	public Text expText;
	public Text attackText;
	public List<Text> quality_text_list = new List<Text>();
	/// <summary>
	/// One slot per quality level 1–5; quality n is counted in slot n-1.
	/// </summary>
	int[] quality_count_list = new int[5];

	public void close_pop_menu()
	{
		if(!Define.has_call_back)return;
		Define.UI_Root_mngr.close_popmenu();
	}

	public void init(string datatime,string result)
	{
		// close_pop_menu does nothing while has_call_back is false, so the popup then stays open.
		if (result.Equals (string.Empty)) {
			close_pop_menu ();
			return;
		}
		// Cleared on each call because the array lives on the component between uses.
		for(int i=0;i<5;i++)
		{
			quality_count_list [i] = 0;
		}

		//离开时间
		int totalMinutes = int.Parse(datatime);
		// Example: 1500 minutes gives 1 day, (1500-1440)/60 = 1 hour and 0 minutes, joined with
		// the localized unit words.
		int day = totalMinutes / (24 * 60);
		int hour = (totalMinutes - day * 24 * 60) / 60;
		int minute = totalMinutes - (day * 24 * 60) - (hour * 60);
		string day_str = Language_manager.get_value(Define.string_type.Tip, "day");
		string hour_str = Language_manager.get_value(Define.string_type.Tip, "hour");
		string min_str = Language_manager.get_value(Define.string_type.Tip, "min");
		timeText.text = ( day + day_str + hour + hour_str + minute + min_str );

		//探险区名称
		string map_name_key = string.Format("map_{0:D}_name", Game_Data.current_map_area.main_index);
		mapText.text = Language_manager.get_value(Define.string_type.Ui, map_name_key);

		//探险区攻击力
		attackText.text = string.Empty + 1000;

		//获得物品
		string[] items = result.Split('|');
		// The result reads "gold|exp|group|group…", and each group reads
		// "type_id-count_id-count…". Example: "120|30|1_501-2_12-1|2_3-4" gives 120 gold, 30 exp,
		// item 501 x2, item 12 x1 and material 3 x4, for a total of 7.
		int gold = int.Parse(items[0]);
		goldText.text = gold.ToString();
		int exp = int.Parse(items[1]);
		expText.text = exp.ToString();

		int total_counte = 0;

		// Gold and exp go straight into the tribe data, then refresh_date redraws the shared
		// display.
		Game_Data.tribe.gold += gold;
		Game_Data.tribe.exp += exp;
		Define.UI_Root_mngr.refresh_date();

		int item_kind_count = 0;

		for(int index = 2;index < items.Length;index++)
		{
			string[] item = items[index].Split('_');
			int type = int.Parse(item[0]);

			for(int i = 1;i < item.Length;i++)
			{
				// Type 1 is items, 2 is materials and 3 is totems; any other type skips every
				// entry of its group.
				switch(type)
				{
				case 1:
					string[] item_detail = item[i].Split('-');
					int item_type = int.Parse(item_detail[0]);
					int item_count = int.Parse(item_detail[1]);
					total_counte += item_count;

					// Only ids of 501 and up are looked up in the plant table and counted by
					// quality; lower ids add to the total but to no quality slot.
					if(item_type >= 501)
					{
                        int quality = Base_Data.plant[item_type].quality;
                        quality_count_list[quality - 1] += item_count;
					}
					
					// A new item id is added together with its new flag; an existing one
					// accumulates and has its flag set again.
					if(Game_Data.warehouse_stock.items.ContainsKey(item_type))
					{
						Game_Data.warehouse_stock.items[item_type] += item_count;
						Game_Data.warehouse_stock.item_is_new[item_type] = true;
					}
					else
					{
						Game_Data.warehouse_stock.items.Add(item_type, item_count);
						Game_Data.warehouse_stock.item_is_new.Add(item_type, true);
					}
					Red_Dot.has_new_item = true;
					item_kind_count++;
					break;
				case 2:
					string[] ste_item = item[i].Split('-');
					int	ele_type = int.Parse(ste_item[0]);
					int	ele_count = int.Parse(ste_item[1]);
					// Unlike items, materials and totems are added by index with no presence
					// check.
					Game_Data.warehouse_stock.materials[ele_type] += ele_count;
					total_counte += ele_count;
                    int quality1 = Base_Data.material[ele_type].quality;
                    quality_count_list[quality1 - 1] += ele_count;
					item_kind_count++;
					break;
				case 3:
					string[] totem_item = item[i].Split('-');
					int totem_type = int.Parse(totem_item[0]);
					int totem_count = int.Parse(totem_item[1]);
					Game_Data.warehouse_stock.totems[totem_type] += totem_count;
					Game_Data.warehouse_stock.totem_is_new[totem_type] = true;
					Red_Dot.has_new_totem = true;
					total_counte += totem_count;
                    // The totem's quality slot comes from its totem_level.
                    int quality2 = Base_Data.totem[totem_type].totem_level;
                    quality_count_list[quality2 - 1] += totem_count;
					item_kind_count++;
					break;
				}
			}
		}
		itemText.text = "x" + total_counte;
		for (int i = 0; i < quality_text_list.Count; i++) {
			quality_text_list [i].text = quality_count_list [i].ToString ();
		}

        // While any tutorial is running, the rewards are still applied, then this popup and all
        // others are closed.
        if (TutoralManager.getInstance().current_type != Define.Tutoral_Type.Null)
        {
            close_pop_menu();
            Define.UI_Root_mngr.close_all_popmenus();
            Common.log("关闭弹窗");
        }
	}
}
