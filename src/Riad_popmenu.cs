/*
 * Shows and applies the rewards of a raid. init parses a reward string of the form
 * "gold|exp|group…" and adds gold, exp, items, materials and totems to the tribe and warehouse. It
 * then shows the total and a count per quality. The first text shows a number derived from the
 * raid table size and saodang_count. An empty reward string closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SimpleJSON;


public class Riad_popmenu : MonoBehaviour {

	public RectTransform bgRect;

	public Text timeText;
	public Text mapText;
	public Text itemText;
	public Text goldText;
	public Text expText;
	public Text attackText;
	public List<Text> quality_text_list = new List<Text>();
	/// <summary>
	/// Slot n-1 counts rewards of quality n, for n from 1 to 5.
	/// </summary>
	int[] quality_count_list = new int[5];

    public void close_pop_menu()
    {
        if (!Define.has_call_back)
            return;
        Define.UI_Root_mngr.close_popmenu();
    }

	public void init(string result,int saodang_count)
	{
		// The close goes through only while has_call_back is true.
		if (result.Equals(string.Empty))
		{
			close_pop_menu();
			return;
		}
		// Reset on each call since the array persists on the component.
		for(int i=0;i<5;i++)
		{
			quality_count_list [i] = 0;
		}

        Common.log(Base_Data.riadData.Count + "/" + saodang_count);

		// Example: 10 entries in riadData and a saodang_count of 3 show 6.
		timeText.text = (Base_Data.riadData.Count - saodang_count - 1).ToString();

		//探险区名称
		string map_name_key = string.Format("map_{0:D}_name", Game_Data.current_map_area.main_index);
		mapText.text = Language_manager.get_value(Define.string_type.Ui, map_name_key);

		//探险区攻击力
		attackText.text = string.Empty + 1000;

		//获得物品
		string[] items = result.Split('|');
		// Groups follow the same "type_id-count" layout; example: "3_7-2" adds 2 of totem 7 and
		// counts them under its totem_level.
		int gold = int.Parse(items[0]);
		goldText.text = gold.ToString();
		int exp = int.Parse(items[1]);
		expText.text = exp.ToString();

		int total_counte = 0;

		// Gold and exp are applied right away, then refresh_date redraws the shared display.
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
				// Types other than 1, 2 and 3 skip every entry of their group.
				switch(type)
				{
				case 1:
					string[] item_detail = item[i].Split('-');
					int item_type = int.Parse(item_detail[0]);
					int item_count = int.Parse(item_detail[1]);
					total_counte += item_count;

					// Items below 501 add to the total but are not counted by quality.
					if(item_type >= 501)
					{
                        int quality = Base_Data.plant[item_type].quality;
                        quality_count_list[quality - 1] += item_count;
					}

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
					// Materials and totems are added by index with no presence check, unlike
					// items.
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
	}

}
