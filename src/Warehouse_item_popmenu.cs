/*
 * Detail pop menu for one warehouse entry (use item, material, totem or fish). init looks up the
 * entry's name, description, icon and stock by class, then sets up a quantity selector. The
 * quantity is held in sel_count and kept between 1 and sel_total_count by the buttons and the 0 to
 * 100 slider. The price shown is sel_count × sprice. Only materials and fishes can be sold.
 * open_sell_item_menu sends request 1014 or 1105, and the matching callback adds gold, updates
 * stock through the bag or creel menu and closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Warehouse_item_popmenu:MonoBehaviour
{
	public RectTransform bgRect;
	public Image icon;
	public Text count;
	public Text title;
	public Text info;
	public GameObject selBtn;
	public Slider slider;
	public Text selCountText;
	private Define.Item_class current_class;
	[HideInInspector]
	public int current_index;
	/// <summary>
	/// Stock count captured at init. It is not re-read when a sale completes.
	/// </summary>
	private int sel_total_count;
	private int sel_count;
	/// <summary>
	/// Unit sell price. It stays 0 for use items and totems, so their total shows 0.
	/// </summary>
	private int sprice;

	private void Awake ()
	{
		slider.value = 0;
	}

	public void close_pop_menu ()
	{
		if (!Define.has_call_back)
			return;
		Define.UI_Root_mngr.close_popmenu ();
	}

	public void init (Define.Item_class item_class, int item_index, bool showSellBtn = false)
	{
		this.current_class = item_class;
		current_index = item_index;
		this.slider.value = 0;
		this.selCountText.text = "0";
		selBtn.SetActive (showSellBtn);
		// Every branch builds its keys as "name_" and "des_" plus name_key. The fish branch reads
		// them from the Ui table instead of the Item table.
		switch (item_class) {
		case Define.Item_class.Use_Items:
			string use_item_name = "name_" + Base_Data.item [item_index].name_key;
			string my_use_item_value = Language_manager.get_value (Define.string_type.Item, use_item_name);
			title.text = my_use_item_value;
			string use_item_info = "des_" + Base_Data.item [item_index].name_key;
			string use_item_info_value = Language_manager.get_value (Define.string_type.Item, use_item_info);
			info.text = use_item_info_value;
			int use_item_icon_index = Base_Data.item [item_index].icon_index;
			icon.sprite = Preload.getInstance ().getIconSpriteByIndext (Define.IconType.ICON_ITEM, Base_Data.item [item_index].icon_index);

			int use_item_count = Game_Data.warehouse_stock.items [item_index];
			count.text = use_item_count.ToString ();
			sel_total_count = use_item_count;
			break;
		case Define.Item_class.Materials:
			string material_item_name = "name_" + Base_Data.material [item_index].name_key;
			string my_material_item_value = Language_manager.get_value (Define.string_type.Item, material_item_name);
			title.text = my_material_item_value;
			string material_item_info = "des_" + Base_Data.material [item_index].name_key;
			string material_item_info_value = Language_manager.get_value (Define.string_type.Item, material_item_info);	
			info.text = material_item_info_value;
			int material_item_icon_index = Base_Data.material [item_index].icon_index;
			icon.sprite = Preload.getInstance ().getIconSpriteByIndext (Define.IconType.ICON_MATERIAL, Base_Data.material [item_index].icon_index);

			int material_item_count = Game_Data.warehouse_stock.materials [item_index];
			count.text = material_item_count.ToString ();
			sel_total_count = material_item_count;
			break;
		case Define.Item_class.Totems:
			string totems_item_name = "name_" + Base_Data.totem [item_index].name_key;
			string my_totems_item_value = Language_manager.get_value (Define.string_type.Item, totems_item_name);
			title.text = my_totems_item_value;
			string totems_item_info = "des_" + Base_Data.totem [item_index].name_key;
			string totems_item_info_value = Language_manager.get_value (Define.string_type.Item, totems_item_info);
			info.text = totems_item_info_value;
			int totems_item_icon_index = Base_Data.totem [item_index].icon_index;
			icon.sprite = Preload.getInstance ().getIconSpriteByIndext (Define.IconType.ICON_ITEM, Base_Data.totem [item_index].icon_index);

			int totems_item_count = Game_Data.warehouse_stock.totems [item_index];
			count.text = totems_item_count.ToString ();
			sel_total_count = totems_item_count;
			break;
		case Define.Item_class.Fishes:
			string fish_item_name = "name_" + Base_Data.fish [item_index].name_key;
			string my_fish_item_value = Language_manager.get_value (Define.string_type.Ui, fish_item_name);
			title.text = my_fish_item_value;
			string fish_item_info = "des_" + Base_Data.fish [item_index].name_key;
			string fish_item_info_value = Language_manager.get_value (Define.string_type.Ui, fish_item_info);
			info.text = fish_item_info_value;
			
			int fish_item_icon_index = Base_Data.fish [item_index].icon_index;
			icon.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_FISH, fish_item_icon_index);
			int fish_item_count = Game_Data.warehouse_stock.fishes [item_index];
			count.text = fish_item_count.ToString ();
			sel_total_count = fish_item_count;
			break;
		}
		// The default selection is 1, clamped to stock, so a stock of 0 gives 0. Example: a stock
		// of 4 gives a slider value of 1/4 × 100 = 25.
		sel_count = 1;
		if (sel_count > sel_total_count) {
			sel_count = sel_total_count;	
		}	
		slider.value = sel_count * 1.0f / sel_total_count * 100;
		Common.log ("滑动值" + sel_count + "/" + slider.value);
		// This replaces the description written in the switch with the "selected/total" text.
		info.text = sel_count + "/" + sel_total_count;
		sprice = 0;
		if (current_class == Define.Item_class.Fishes) {
			sprice = Base_Data.fish [current_index].sell_price;
		} else if (current_class == Define.Item_class.Materials) {
			sprice = Base_Data.material [current_index].sell_price;
		}
		// Example: a sell price of 30 at selection 1 shows 30.
		selCountText.text = Common.convert_int_to_string (sel_count * sprice);
	}

	/// <summary>
	/// Other classes do nothing. sel_count is 0 only when init found zero stock.
	/// </summary>
	public void open_sell_item_menu ()
	{
		if (current_class == Define.Item_class.Materials) {
			if (sel_count == 0) {
				Common.tip (Language_manager.get_value (Define.string_type.Tip, "item_select_count"));
				return;
			}
			apply_sell_item ();
		} else if (current_class == Define.Item_class.Fishes) {
			if (sel_count == 0) {
				Common.tip (Language_manager.get_value (Define.string_type.Tip, "item_select_count"));
				return;
			}
			apply_sell_fish ();
		}
	}

	/// <summary>
	/// Sends the material index as ResType together with the count, then sets the pending flag and
	/// starts the timer, which the callback clears.
	/// </summary>
	private void apply_sell_item ()
	{
		if (!Define.has_call_back)
			return;
		ActionParam action = new ActionParam ();
		int sell_num = sel_count;
		action ["ResType"] = current_index;
		action ["Count"] = sell_num;
		NetWriter.SetUrl (GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
		Net.Instance.Send (1014, SaleResourceCallback, action, true);
		Define.has_call_back = false;
		TimeOutManager.getInstance ().start_timer ();
	}

	private void SaleResourceCallback (ActionResult actionResult)
	{
		int sell_price = Base_Data.material [current_index].sell_price;
		int sell_num = sel_count;
		Define.UI_Root_mngr.add_gold (sell_price * sell_num);
		// Example: a stock of 10 with 3 sold leaves 7.
		Game_Data.warehouse_stock.materials [current_index] = sel_total_count - sel_count;
		BagMenu bagmenu_mng = Define.UI_Root_mngr.get_current_menu_manager<BagMenu> ();
		// The flag must be restored before close_pop_menu, which returns while it is false.
		Define.has_call_back = true;
		TimeOutManager.getInstance ().stop_timer ();
		bagmenu_mng.reset ();
		close_pop_menu ();
		string str = Language_manager.get_value (Define.string_type.Tip, "item_sale_succ") + (sell_price * sell_num) + Language_manager.get_value (Define.string_type.Tip, "gold");
		Common.tip (str);
	}

	public void add_btn ()
	{
		// Clamped at the stock. Example: with a total of 4, a selection of 4 stays 4.
		sel_count++;
		if (sel_count > sel_total_count) {
			sel_count = sel_total_count;	
		}
		slider.value = sel_count * 1.0f / sel_total_count * 100;
		info.text = sel_count + "/" + sel_total_count;
		selCountText.text = Common.convert_int_to_string (sel_count * sprice);
	}

	public void reduce_btn ()
	{
		sel_count--;
		// The floor is 1, even when the stock is 0.
		if (sel_count < 1) {
			sel_count = 1; 	
		}
		slider.value = sel_count * 1.0f / sel_total_count * 100;
		info.text = sel_count + "/" + sel_total_count;
		selCountText.text = Common.convert_int_to_string (sel_count * sprice);
	}

	public void slider_change_value ()
	{
		// Maps the 0 to 100 slider to a count and truncates it. Example: a total of 7 at 50 gives
		// 3.5, which becomes 3, and anything below 1 becomes 1. The slider itself is not snapped
		// back.
		int temp_int = (int)(slider.value * sel_total_count / 100);
		sel_count = temp_int < 1 ? 1 : temp_int;
		info.text = sel_count + "/" + sel_total_count;
		selCountText.text = Common.convert_int_to_string (sel_count * sprice);

		Common.log ("滑动值" + sel_count + "/" + slider.value);
	}

	private void apply_sell_fish ()
	{
		if (!Define.has_call_back)
			return;
		ActionParam action = new ActionParam ();
		int sell_num = sel_count;
		// Fish sales send the index as ID rather than ResType.
		action ["ID"] = current_index;
		action ["Count"] = sell_num;
		NetWriter.SetUrl (GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
		Net.Instance.Send (1105, SaleFishCallback, action, true);
		Define.has_call_back = false;
		TimeOutManager.getInstance ().start_timer ();
	}

	private void SaleFishCallback (ActionResult actionResult)
	{
		int sell_num = sel_count;
		// Gold uses the sprice set at init. The fish stock is reduced through the creel menu's
		// use_fish, and, as with materials, the flag is restored before closing.
		Define.UI_Root_mngr.add_gold (sprice * sell_num);
		Creel_menu_manager creel_mng = Define.UI_Root_mngr.get_current_menu_manager<Creel_menu_manager> ();
		Define.has_call_back = true;
		TimeOutManager.getInstance ().stop_timer ();
		creel_mng.use_fish (sel_count);
		close_pop_menu ();
		string str = Language_manager.get_value (Define.string_type.Tip, "item_sale_succ") + (sprice * sell_num) + Language_manager.get_value (Define.string_type.Tip, "gold");
		Common.tip (str);
	}
}
