/*
 * Runs a shop screen with three shelves: a black market that rotates, a seed shelf and a fixed
 * item shelf. Each slot's name, icon, price and click handler come from the Base_Data tables and
 * the Game_Data player state. Every purchase follows the same path. A click stores the slot id in
 * a field and opens a confirm popup. The confirm callback clears Define.has_call_back, sends a
 * numbered request and starts the timeout timer. The response handler charges gold or diamonds
 * locally, updates stock, redraws and reopens the gate. Update keeps the black market countdown
 * and its reset buttons in step with Game_Data.FreashSundryShopTime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Protocol;
using DG.Tweening;
using P31RestKit;

public class Shop_menu_manager : MonoBehaviour
{
    /// <summary>
    /// Viewport of the scrolling list. Its height sets the grid position, and its ScrollRect is
    /// switched off by setSeedContanerPosition and back on by buy_seed_callback.
    /// </summary>
    public RectTransform mask_rect;
    /// <summary>
    /// Scroll content. change_grid_size resizes and places it, setSeedContanerPosition moves it,
    /// and scroll_rect_value_changed reads its position.
    /// </summary>
    public RectTransform grid_rect;

    /// <summary>
    /// Scroll hint, hidden once the grid reaches the far end (see scroll_rect_value_changed).
    /// </summary>
    public GameObject arrow;

    public Sprite diamon_icon;
    public Sprite gold_icon;

    /// <summary>
    /// Hidden in Awake and shown only by a seed purchase that returns a non-empty MSG.
    /// </summary>
    public HarvestAnim_manager harvestAnim;

    public shop_contaner_item black_market_contaner;
    public shop_contaner_item seed_contaner;
    public shop_contaner_item item1_contaner;

    GameObject shop_element;

    /// <summary>
    /// True only while the refresh time has passed. init_blackmarket and Update set it every frame,
    /// and nomal_reset_click checks it before a free refresh.
    /// </summary>
    bool can_reset_blackmarket;

    /// <summary>
    /// Id of the slot clicked last. The popup's confirm callback takes no arguments, so the request
    /// and its response handler read the id from here. It must not change between send and
    /// response.
    /// </summary>
    int select_bm_item_id;
    int select_seed_id;
	int select_item_id;

    public Diamond_purchase diamond_purchase;

    List<GameObject> itemList = new List<GameObject>(); 

    /// <summary>
    /// One item id per slot of item1_contaner. init_items_with_count reads exactly six entries, so
    /// the array needs at least six, and a -1 leaves that slot hidden.
    /// </summary>
    static int[] item1_id_vec = { 2, 3, 4, 6, 15, 19 };

    void Awake()
    {
        // Hidden before the first frame, so the animation appears only after a seed purchase
        // succeeds.
        harvestAnim.gameObject.SetActive(false);
    }

    void Start()
    {
        // Seeds and fixed items are filled once here. The black market changes after each purchase
        // and refresh, so OnEnable and the network callbacks rebuild it instead.
        init_seed_contaner();
        init_item_contaner();

        refresh_diamond();
		Common.log("免费刷新次数"+Game_Data.DailyFreashCount);
    }

    /// <summary>
    /// Rebuilds the black market panel from Game_Data.shop_blackmarket_data. It first sets the
    /// countdown and buttons the same way Update does, then fills slot i from the i-th entry in
    /// dictionary order. item_list needs at least as many slots as there are entries, or the index
    /// fails.
    /// </summary>
    void init_blackmarket()
    {
		// Zero or negative means the refresh time has passed: the free reset button shows and the
		// paid one hides.
		TimeSpan timeSpan = Game_Data.FreashSundryShopTime - DateTime.Now;
        black_market_contaner.timeLable.gameObject.SetActive(true);
        if (timeSpan <= TimeSpan.Zero) {
            black_market_contaner.resetBtnObj.SetActive(true);
            black_market_contaner.zuanshiRestObj.SetActive(false);
            can_reset_blackmarket = true;

            black_market_contaner.timeLable.text = "00:00:00";

        }
        else {
            black_market_contaner.resetBtnObj.SetActive(false);
            black_market_contaner.zuanshiRestObj.SetActive(true);
            can_reset_blackmarket = false;


            // TimeSpan.ToString gives "hh:mm:ss" followed by fractional seconds. For spans under
            // one day, the first eight characters keep only hh:mm:ss, for example
            // "01:02:03.4567890" becomes "01:02:03".
            string str = timeSpan.ToString();
			
            black_market_contaner.timeLable.text = str.Substring(0, 8);
        }




        // Slot index, moving forward once per entry in the order the dictionary enumerates.
        int i = 0;
        foreach(BlackMarketData blackItem in Game_Data.shop_blackmarket_data.Values) {

            shopitem item = black_market_contaner.item_list[i];

            item.id = blackItem.Id;
            // type selects the config table (1 material, 2 totem, 3 fish), and subtype is the key
            // into that table. The three cases differ only in table, icon type and string table.
            switch(blackItem.type) {
			case 1://material
				int materialtype = blackItem.subtype;
				string prices = Base_Data.material[materialtype].price;
				// The price string holds two fields split by '|'. buyType 1 takes field 0 and
				// shows the gold icon; any other buyType takes field 1 and shows the diamond icon.
				string[] prices_material_vec = prices.Split('|');	
				int discount_1 = 0;
				int base_cost_1=0;
                if (blackItem.buyType == 1)
                {
					base_cost_1 = int.Parse(prices_material_vec[0]);

                    // The price grows by increase percent for each earlier purchase. Example: base
                    // 100, currentBuyCount 2, increase 10 gives a factor of 1.2 and a cost of 120.
                    // A discount of 0.8 then shows 96.
                    float xishu_1 = 1+blackItem.currentBuyCount*Base_Data.blackmarketData[blackItem.Id].increase*0.01f;
                    base_cost_1 = Mathf.RoundToInt(base_cost_1 * xishu_1);
					discount_1 = Mathf.RoundToInt (base_cost_1 * blackItem.discount);
                    item.costImg.sprite = gold_icon;
                }
                else {
					base_cost_1 = int.Parse(prices_material_vec[1]);

                    float xishu_1 = 1+blackItem.currentBuyCount*Base_Data.blackmarketData[blackItem.Id].increase*0.01f;
                    base_cost_1 = Mathf.RoundToInt(base_cost_1 * xishu_1);
					discount_1 = Mathf.RoundToInt (base_cost_1 * blackItem.discount);
                    item.costImg.sprite = diamon_icon;
                }

                // A discount under 1 shows the discount group: the percent off, rounded from (1 −
                // discount) × 100 (0.75 shows "25%"), the scaled base price and the discounted
                // price. It hides the plain cost label.
                if (blackItem.discount < 1)
                {
                    item.cost.gameObject.SetActive(false);
                    item.DisCountObj.SetActive(true);
                    item.offcountText.text = Mathf.RoundToInt((1 - blackItem.discount)*100  )+"%";
					item.basecostText.text = Common.convert_int_to_string(base_cost_1);
					item.offcostText.text = Common.convert_int_to_string(discount_1);
                }
                else
                {                    
					item.cost.gameObject.SetActive(true);
                    item.DisCountObj.SetActive(false);
                }


				item.itemImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_MATERIAL, Base_Data.material[materialtype].icon_index);
				item.name.text = Language_manager.get_value(Define.string_type.Item, "name_" + Base_Data.material[materialtype].name_key);
                // cost and cost_count always hold the discounted value. With discount 1 this
                // equals the scaled base price, which is what the confirm popup receives.
                item.cost.text = Common.convert_int_to_string(discount_1);
                item.costtype = blackItem.buyType;

				item.cost_count = discount_1;

				item.des_info = Language_manager.get_value(Define.string_type.Item, "des_" +Base_Data.material[materialtype].name_key);
                break;

                case 2://totem
				int totemtype = blackItem.subtype;
				string totemprices = Base_Data.totem[totemtype].price;
				string[] prices_totem_vec = totemprices.Split('|');
				int discount_2 = 0;
				int base_cost_2 = 0;
                if (blackItem.buyType == 1)
                {
					base_cost_2 = int.Parse(prices_totem_vec[0]);
					Common.log("黑市base_cost"+base_cost_2+"/"+blackItem.currentBuyCount+"折扣"+blackItem.discount+"类型"+totemtype);
                    float xishu_2 = 1 + blackItem.currentBuyCount * Base_Data.blackmarketData[blackItem.Id].increase * 0.01f;
                    base_cost_2 = Mathf.RoundToInt(base_cost_2 * xishu_2);
					discount_2 = Mathf.RoundToInt (base_cost_2 * blackItem.discount);


                    item.costImg.sprite = gold_icon;
                }
                else {
					base_cost_2 = int.Parse(prices_totem_vec[1]);

                    float xishu_2 = 1 + blackItem.currentBuyCount * Base_Data.blackmarketData[blackItem.Id].increase * 0.01f;
                    base_cost_2 = Mathf.RoundToInt(base_cost_2 * xishu_2);
					discount_2 = Mathf.RoundToInt (base_cost_2 * blackItem.discount);
                    item.costImg.sprite = diamon_icon;
                }
                if (blackItem.discount < 1)
                {
                    item.cost.gameObject.SetActive(false);
                    item.DisCountObj.SetActive(true);
                    item.offcountText.text = Mathf.RoundToInt((1 - blackItem.discount)*100  )+"%";
					item.basecostText.text = Common.convert_int_to_string(base_cost_2);
					item.offcostText.text = Common.convert_int_to_string(discount_2);

                }
                else
                {                    
                    item.cost.gameObject.SetActive(true);
                    item.DisCountObj.SetActive(false);
                }

				item.itemImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM, Base_Data.totem[totemtype].icon_index);
				item.name.text = Language_manager.get_value(Define.string_type.Item, "name_" + Base_Data.totem[totemtype].name_key);
                item.cost.text = Common.convert_int_to_string(discount_2);
                item.costtype = blackItem.buyType;

				item.cost_count = discount_2;

				item.des_info = Language_manager.get_value(Define.string_type.Item, "des_" +Base_Data.totem[totemtype].name_key);
                break;

                case 3://fish
				int fishtype = blackItem.subtype;
				string fishprices = Base_Data.fish[fishtype].price;
				string[] prices_fish_vec = fishprices.Split('|');
				int discount_3 = 0;
				int base_cost_3 = 0;
                if (blackItem.buyType == 1)
                {
					base_cost_3 = int.Parse(prices_fish_vec[0]);
                    float xishu_3 = 1 + blackItem.currentBuyCount * Base_Data.blackmarketData[blackItem.Id].increase * 0.01f;
                    base_cost_3 = Mathf.RoundToInt(base_cost_3 * xishu_3);
					discount_3 = Mathf.RoundToInt (base_cost_3 * blackItem.discount);
                    item.costImg.sprite = gold_icon;
                }
                else {
					base_cost_3 = int.Parse(prices_fish_vec[1]);
                    float xishu_3 = 1 + blackItem.currentBuyCount * Base_Data.blackmarketData[blackItem.Id].increase * 0.01f;
                    base_cost_3 = Mathf.RoundToInt(base_cost_3 * xishu_3);
					discount_3 = Mathf.RoundToInt (base_cost_3 * blackItem.discount);

                    item.costImg.sprite = diamon_icon;
                }
                if (blackItem.discount < 1)
                {
                    item.cost.gameObject.SetActive(false);
                    item.DisCountObj.SetActive(true);
                    item.offcountText.text = Mathf.RoundToInt((1 - blackItem.discount)*100  )+"%";
					item.basecostText.text = Common.convert_int_to_string(base_cost_3);
					item.offcostText.text = Common.convert_int_to_string(discount_3);

                }
                else
                {                    
                    item.cost.gameObject.SetActive(true);
                    item.DisCountObj.SetActive(false);
                }

				item.itemImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_FISH, Base_Data.fish[fishtype].icon_index);

				// Fish names and descriptions come from the Ui string table, unlike materials and
				// totems, which use the Item table.
				item.name.text = Language_manager.get_value(Define.string_type.Ui, "name_" + Base_Data.fish[fishtype].name_key);
                item.cost.text = Common.convert_int_to_string(discount_3);
                item.costtype = blackItem.buyType;
				item.cost_count = discount_3;

				item.des_info = Language_manager.get_value(Define.string_type.Ui, "des_" + Base_Data.fish[fishtype].name_key);
                break;

            }

            // Assigning replaces the handler instead of adding one, so rebuilding the panel after
            // every purchase still leaves one click handler per slot.
            MyButton.Get(item.gameObject).onClick = null;
            MyButton.Get(item.gameObject).onClick = black_market_item_click;
            Common.setButtonEventListener(item.gameObject);


            i++;
        }

    }

    /// <summary>
    /// Hides the first six seed slots, then fills the next slot for every confirmed-shop entry with
    /// Id 501 or higher, in dictionary order. That Id is also the key into Base_Data.plant.
    /// </summary>
    void init_seed_contaner()
    {
        int i = 0;

        for (int k = 0; k < 6; k++) {
            seed_contaner.item_list[k].gameObject.SetActive(false);
        }

        foreach (ConfirmedShop_Data temp_item in Base_Data.confirmedshopData.Values) {
            if (temp_item.Id >= 501) {
                shopitem item = seed_contaner.item_list[i];

                item.gameObject.SetActive(true);

                item.id = temp_item.Id;

                string prices = Base_Data.plant[temp_item.Id].sprice;
                string[] prices_vec = prices.Split('|');
                // A non-zero first field means a gold price (costtype 1). Otherwise the second
                // field is a diamond price (costtype 2). Example: "0|15" shows 15 diamonds.
                // buy_seed_callback charges by the same rule.
                int sprice = int.Parse(prices_vec[0]);

                if (sprice != 0) {
                    item.costImg.sprite = gold_icon;
                    item.costtype = 1; 
                }
                else {
                    sprice = int.Parse(prices_vec[1]);            
                    item.costImg.sprite = diamon_icon; 
                    item.costtype = 2; 
                }

                string key = "name_" + Base_Data.plant[temp_item.Id].name_key;
                string value = Language_manager.get_value(Define.string_type.Item, key);

                item.name.text = value;		
                item.itemImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_ITEM, Base_Data.plant[temp_item.Id].icon_index);
                item.cost.text = Common.convert_int_to_string(sprice);

                item.cost_count = sprice;

                item.des_info = Language_manager.get_value(Define.string_type.Item, "des_" + Base_Data.plant[temp_item.Id].name_key);

                MyButton.Get(item.gameObject).onClick = null;
                MyButton.Get(item.gameObject).onClick = seed_item_click;
                Common.setButtonEventListener(item.gameObject);


                i++;
            }
        }

    }

    /// <summary>
    /// Hides six slots first, so any slot whose id is -1 stays hidden after init_items_with_count
    /// fills the rest.
    /// </summary>
    void init_item_contaner() {
        int i = 0;
        for (int k = 0; k < 6; k++) {
            item1_contaner.item_list[k].gameObject.SetActive(false);
        }
		init_items_with_count(item1_contaner,item1_id_vec);
    }

    /// <summary>
    /// Ignores clicks while a request is pending. Otherwise it records the slot id and opens the
    /// confirm popup, with apply_buy_blackmarket_item as its confirm action.
    /// </summary>
    void black_market_item_click(GameObject go)
    {
        if (!Define.has_call_back) {
            return;
        }
        shopitem item = go.GetComponent<shopitem>();
        select_bm_item_id = item.id;
		Shop_popomenu_manager manager = Define.UI_Root_mngr.open_popmenu_and_get_manager<Shop_popomenu_manager>(Define.UI_popmenu.shangcheng_popmenu, true);
		manager.init(item.name.text, item.itemImg.sprite, item.des_info, item.costImg.sprite,item.costtype, item.cost_count);
		// Plain assignment replaces any callback left from an earlier opening of the popup, so
		// only the black market purchase runs on confirm.
		manager.sure_callback = null;
		manager.sure_callback = apply_buy_blackmarket_item;
		Common.log("黑市"+item.id);
    }

    /// <summary>
    /// Sends request 1038 with the selected black market id. BuySundryItemCallback handles the
    /// response.
    /// </summary>
    void apply_buy_blackmarket_item() {
        if (!Define.has_call_back) {
            return;
        }

        ActionParam param = new ActionParam();
        param["ID"] = select_bm_item_id;

        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1038, BuySundryItemCallback, param, true);

        // Every send method in this class checks this flag and returns while it is false. Only the
        // response callbacks set it back to true, so one request runs at a time.
        Define.has_call_back = false;

        TimeOutManager.getInstance().start_timer();
    }

    /// <summary>
    /// Does not read actionResult. It recomputes the price from the same tables as the display,
    /// deducts it from the local currency, adds one unit to stock, then raises currentBuyCount and
    /// rebuilds the panel.
    /// </summary>
    void BuySundryItemCallback(ActionResult actionResult)
    {

        BlackMarketData blackItem = Game_Data.shop_blackmarket_data[select_bm_item_id];

        switch (blackItem.type) {
		case 1:// materials
			int type = blackItem.subtype;
			string prices = Base_Data.material[type].price;
			string[] price_vec = prices.Split('|');
			int cost = 0;
                if (blackItem.buyType == 1)
                {
				int base_cost_1 = int.Parse(price_vec[0]);
                    float xishu_1 = 1+blackItem.currentBuyCount*Base_Data.blackmarketData[blackItem.Id].increase*0.01f;
                    // Cost is round(base × (1 + count × increase%) × discount). Example: base 100,
                    // count 1, increase 20 and discount 0.5 give 100 × 1.2 × 0.5 = 60.
                    cost = Mathf.RoundToInt(base_cost_1 * xishu_1 * blackItem.discount);
                    Game_Data.tribe.gold -= cost;

                } else
                {
				int base_cost_2 = int.Parse(price_vec[1]);
                    float xishu_2 = 1+blackItem.currentBuyCount*Base_Data.blackmarketData[blackItem.Id].increase*0.01f;
                    cost = Mathf.RoundToInt(base_cost_2 * xishu_2 * blackItem.discount);
                    Game_Data.tribe.diamond -= cost;
                }

			// Stock arrays are indexed by subtype, the same key used to read the price table.
			Game_Data.warehouse_stock.materials[type] ++;
                break;

		case 2://totem
			type = blackItem.subtype;
			prices = Base_Data.totem[type].price;
			price_vec = prices.Split('|');
                if (blackItem.buyType == 1)
                {
				int base_cost_3 = int.Parse(price_vec[0]);
                    float xishu_3 = 1 + blackItem.currentBuyCount * Base_Data.blackmarketData[blackItem.Id].increase * 0.01f;
                    cost = Mathf.RoundToInt(base_cost_3 * xishu_3 * blackItem.discount);
                    Game_Data.tribe.gold -= cost;

                } else
                {
				int base_cost_4 = int.Parse(price_vec[1]);
                    float xishu_4 = 1 + blackItem.currentBuyCount * Base_Data.blackmarketData[blackItem.Id].increase * 0.01f;
                    cost = Mathf.RoundToInt(base_cost_4 * xishu_4 * blackItem.discount);
                    Game_Data.tribe.diamond -= cost;
                }

			Game_Data.warehouse_stock.totems[type] ++;
                break;

		case 3://fish
			type = blackItem.subtype;
			prices = Base_Data.fish[type].price;
			price_vec = prices.Split('|');
                if (blackItem.buyType == 1)
                {
				int base_cost_5 = int.Parse(price_vec[0]);
                    float xishu_5 = 1 + blackItem.currentBuyCount * Base_Data.blackmarketData[blackItem.Id].increase * 0.01f;
                    cost = Mathf.RoundToInt(base_cost_5 * xishu_5 * blackItem.discount);
                    Game_Data.tribe.gold -= cost;

                } else
                {
				int base_cost_6 = int.Parse(price_vec[1]);
                    float xishu_6 = 1 + blackItem.currentBuyCount * Base_Data.blackmarketData[blackItem.Id].increase * 0.01f;
                    cost = Mathf.RoundToInt(base_cost_6 * xishu_6 * blackItem.discount);
                    Game_Data.tribe.diamond -= cost;
                }

			Game_Data.warehouse_stock.fishes[type] ++;
                break;

        }

        Define.UI_Root_mngr.refresh_date();

		string tip = Language_manager.get_value(Define.string_type.Tip, "shop_buy_succ");
		Common.tip(tip);
		
		// Raised after the charge, so this purchase paid the old price and the rebuilt panel shows
		// the higher next price.
		blackItem.currentBuyCount++;
        init_blackmarket();

        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }

    /// <summary>
    /// Free refresh: it works only while the countdown has elapsed, and otherwise does nothing.
    /// </summary>
    public void nomal_reset_click() {
        if (can_reset_blackmarket) {
            apply_shop_info();
        }
    }

	/// <summary>
	/// Paid refresh: it reads the price of the next refresh, keyed DailyFreashCount + 1, so the
	/// table must have that key. The confirm popup shows the gold cost when it is non-zero and the
	/// diamond cost otherwise, and confirming runs apply_FreashSundryShopClick.
	/// </summary>
	public void diamon_rest_click() {
		Common.log("刷新次数" +Game_Data.DailyFreashCount);
		BlackMarketFreash_Data blackMarketFreash = Base_Data.blackmarketfreashData[Game_Data.DailyFreashCount+1];

		Tip_popmenu popmenu = Define.UI_Root_mngr.open_popmenu_and_get_manager<Tip_popmenu>(Define.UI_popmenu.Tip_popmenu,true);
		string cost = string.Empty;
		string[] prices = blackMarketFreash.price.Split('|');
		int gold_cost = int.Parse(prices[0]);
		int diamond_cost = int.Parse(prices[1]);
		if(gold_cost != 0){
			cost = Language_manager.get_value(Define.string_type.Tip,"shop_ref_cost")+gold_cost+Language_manager.get_value(Define.string_type.Tip,"gold");
		}else{
			cost = Language_manager.get_value(Define.string_type.Tip,"shop_ref_cost")+diamond_cost+Language_manager.get_value(Define.string_type.Tip,"diamond");
		}

		popmenu.init(string.Empty,cost);
		popmenu.sure_click -= apply_FreashSundryShopClick;
		popmenu.sure_click = apply_FreashSundryShopClick;
		Common.log("钻石刷新");
	}
    /// <summary>
    /// Sends request 1037 with no parameters. GetSundryShopCallback redraws when the response
    /// arrives.
    /// </summary>
    void apply_shop_info() {
        if (!Define.has_call_back) {
            return;
        }

        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1037, GetSundryShopCallback, null, true);
		
        Define.has_call_back = false;

        TimeOutManager.getInstance().start_timer();
    }

    void GetSundryShopCallback(ActionResult actionResult)
    {

        // Rebuilds from Game_Data without reading actionResult.
        init_blackmarket();

        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }
//刷新杂货店
	void apply_FreashSundryShopClick() {

		// Checks funds against the same next-refresh price the popup showed. Example: gold 50
		// against a cost of 80 gives 50 − 80 < 0, so a tip appears and nothing is sent.
		BlackMarketFreash_Data blackMarketFreash = Base_Data.blackmarketfreashData[Game_Data.DailyFreashCount+1];
		string[] prices = blackMarketFreash.price.Split('|');
		int gold_cost = int.Parse(prices[0]);
		int diamond_cost = int.Parse(prices[1]);
		if(gold_cost != 0){

			if(Game_Data.tribe.gold - gold_cost < 0){
				string tip = Language_manager.get_value(Define.string_type.Tip, "notenough_gold");
             Common.tip(tip);
                return;
            }

		} else {
			if(Game_Data.tribe.diamond - diamond_cost < 0){
				string tip = Language_manager.get_value(Define.string_type.Tip, "notenough_diamond");
             Common.tip(tip);
                return;
            }
        }
		
        // Checked after the funds check, so a shortage still shows its tip while a request is
        // pending.
        if (!Define.has_call_back) {
            return;
        }
		

        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1084, FreashSundryShopCallback, null, true);
		
        Define.has_call_back = false;

        TimeOutManager.getInstance().start_timer();
    }
//刷新杂货店
    void FreashSundryShopCallback(ActionResult actionResult)
    {


		// Charges the price keyed DailyFreashCount, while the confirm and funds check used
		// DailyFreashCount + 1. The two agree only if the count has gone up by one before this
		// runs, and this class never changes it.
		BlackMarketFreash_Data blackMarketFreash = Base_Data.blackmarketfreashData[Game_Data.DailyFreashCount];
		string[] prices = blackMarketFreash.price.Split('|');
		int gold_cost = int.Parse(prices[0]);
		int diamond_cost = int.Parse(prices[1]);
		if(gold_cost != 0){
			Game_Data.tribe.gold -= gold_cost;
			Common.log("客户端扣了金币"+gold_cost);
		}
		else{
			Game_Data.tribe.diamond -= diamond_cost;
			Common.log("客户端扣了钻石"+diamond_cost);
        }

		Define.UI_Root_mngr.refresh_date();

        init_blackmarket();

        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }
    
    /// <summary>
    /// Runs every frame and repeats init_blackmarket's countdown logic. This switches the panel
    /// from the paid reset to the free reset the moment the refresh time passes.
    /// </summary>
    void Update()
    {
		TimeSpan timeSpan = Game_Data.FreashSundryShopTime - DateTime.Now;

        if (timeSpan <= TimeSpan.Zero) {
            black_market_contaner.resetBtnObj.SetActive(true);
            black_market_contaner.zuanshiRestObj.SetActive(false);
            can_reset_blackmarket = true;

            black_market_contaner.timeLable.text = "00:00:00";
        }
        else {
            black_market_contaner.resetBtnObj.SetActive(false);
            black_market_contaner.zuanshiRestObj.SetActive(true);
            can_reset_blackmarket = false;


            string str = timeSpan.ToString();

            black_market_contaner.timeLable.text = str.Substring(0, 8);
        }
    }
    
    /// <summary>
    /// Moves the field tutorial forward, records the seed id and opens the confirm popup, with
    /// apply_buyseed as its confirm action. Unlike the black market click, it does not check the
    /// request gate.
    /// </summary>
    public void seed_item_click(GameObject go)
    {
		TutoralManager.getInstance().Next(Define.Tutoral_Type.FieldTutoral);
        shopitem item = go.GetComponent<shopitem>();
        select_seed_id = item.id;

        Shop_popomenu_manager manager = Define.UI_Root_mngr.open_popmenu_and_get_manager<Shop_popomenu_manager>(Define.UI_popmenu.shangcheng_popmenu, true);
        manager.init(item.name.text, item.itemImg.sprite, item.des_info, item.costImg.sprite,item.costtype, item.cost_count);
        manager.sure_callback = null;
        manager.sure_callback = apply_buyseed;
    }

    /// <summary>
    /// Sends request 1036 with the seed id. buy_seed_callback handles the response.
    /// </summary>
    void apply_buyseed()
    {
        if (!Define.has_call_back)
            return;

		Common.log("种子请求" + select_seed_id);
        ActionParam param = new ActionParam();
        param["ID"] = select_seed_id;

        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);

        Net.Instance.Send(1036, buy_seed_callback, param, true);

        Define.has_call_back = false;

        TimeOutManager.getInstance().start_timer();
    }
    

    /// <summary>
    /// A non-empty MSG counts as success: it plays the harvest animation with that text and charges
    /// the seed price by the gold-or-diamond rule. An empty MSG charges nothing. Either way the
    /// gate reopens and the tutorial moves forward.
    /// </summary>
    void buy_seed_callback(ActionResult result)
    {

        string attract = result["MSG"].ToString();
		Common.log ("购买种子：" + attract); 
        if (!attract.Equals(string.Empty))
        {

            harvestAnim.gameObject.SetActive(true);
            harvestAnim.init(attract, true);

            string price = Base_Data.plant[select_seed_id].sprice;
            string[] prices = price.Split('|');
            int cost = int.Parse(prices[0]);
            if (cost != 0)
                Game_Data.tribe.gold -= cost;
            else
            {
                cost = int.Parse(prices[1]);
                Game_Data.tribe.diamond -= cost;
            }
            Define.UI_Root_mngr.refresh_date();

            string tip = Language_manager.get_value(Define.string_type.Tip, "shop_buy_succ");
            Common.tip(tip);

        }

        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();

		TutoralManager.getInstance().Next(Define.Tutoral_Type.FieldTutoral);

		// Turns scrolling back on, which setSeedContanerPosition had turned off, once the field
		// tutorial state reads false.
		if(!TutoralManager.getInstance().get_tutoral_state(Define.Tutoral_Type.FieldTutoral))
		{
			ScrollRect rect = mask_rect.GetComponent<ScrollRect>();
			rect.enabled = true;
		} 
    }
	
    /// <summary>
    /// Records the item id and opens the confirm popup, with apply_item as its confirm action.
    /// </summary>
    void item_click(GameObject go)
    {
        shopitem item = go.GetComponent<shopitem>();
        select_item_id = item.id;

        Shop_popomenu_manager manager = Define.UI_Root_mngr.open_popmenu_and_get_manager<Shop_popomenu_manager>(Define.UI_popmenu.shangcheng_popmenu, true);
        manager.init(item.name.text, item.itemImg.sprite, item.des_info, item.costImg.sprite, item.costtype, item.cost_count);
        manager.sure_callback = null;
        manager.sure_callback = apply_item;
    }

    void apply_item()
    {
        if (!Define.has_call_back) {
            return;
        }

        ActionParam param = new ActionParam();
        param["ID"] = select_item_id;

        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        // Uses the same request code as seed purchases, but AddItemCallback handles the response.
        Net.Instance.Send(1036, AddItemCallback, param, true);

        Define.has_call_back = false;

        TimeOutManager.getInstance().start_timer();
		Common.log("购买道具"+select_item_id);
    }

    /// <summary>
    /// Charges the item price without reading result. It then adds Shop_Count units to stock, flags
    /// the item as new and sets the red-dot flag.
    /// </summary>
    void AddItemCallback(ActionResult result)
    {
        string prices = Base_Data.item[select_item_id].price;
        string[] price_vec = prices.Split('|');
        int cost = int.Parse(price_vec[0]);
        if (cost != 0)
            Game_Data.tribe.gold -= cost;
        else
        {
            cost = int.Parse(price_vec[1]);
            Game_Data.tribe.diamond -= cost;
        }

        Define.UI_Root_mngr.refresh_date();

        // An existing entry grows by Shop_Count, for example 3 + 5 = 8. A first purchase adds new
        // entries to both items and item_is_new.
        if (Game_Data.warehouse_stock.items.ContainsKey(select_item_id))
        {
            Game_Data.warehouse_stock.items[select_item_id] += Base_Data.item[select_item_id].Shop_Count;

            Game_Data.warehouse_stock.item_is_new[select_item_id] = true;
        }
        else
        {
            Game_Data.warehouse_stock.items.Add(select_item_id, Base_Data.item[select_item_id].Shop_Count);
            Game_Data.warehouse_stock.item_is_new.Add(select_item_id, true);
        }
			
        Red_Dot.has_new_item = true;
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();

		string tip = Language_manager.get_value(Define.string_type.Tip, "shop_buy_succ");
		Common.tip(tip);
    }


    void OnEnable()
    {
        // Rebuilds the black market each time the screen is shown. The harvest animation sits at x
        // = 60 for right-hand mode or during any tutorial, and at x = −60 otherwise.
        init_blackmarket();
        if (Define.right_hand_habit || (TutoralManager.getInstance().current_type != Define.Tutoral_Type.Null))
            harvestAnim.transform.localPosition = new Vector3(60, 199, 0);
        else
            harvestAnim.transform.localPosition = new Vector3(-60, 199, 0);
    }

    public void back() {
        Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Shop_menu, false, false);
    }

    public void scroll_rect_value_changed()
    {

        arrow.SetActive(true);
        // change_grid_size places the grid's top at y = (mask − grid) / 2, so the opposite sign
        // marks the far end. Example: grid 600 and mask 400 give a threshold of 100, and the arrow
        // hides above it.
        if (grid_rect.localPosition.y > (grid_rect.rect.height - mask_rect.rect.height) / 2)
        {
            arrow.SetActive(false);
        }


    }

    /// <summary>
    /// Pads the grid to at least four rows, each 116 high with a gap of 4. Example: 6 rows give 116
    /// × 6 + 4 × 5 = 716. It then aligns the grid's top with the mask, using the height it has just
    /// set.
    /// </summary>
    void change_grid_size(int count)
    {
        if (count < 4)
            count = 4;

        grid_rect.sizeDelta = new Vector2(416, 116 * count + 4 * (count - 1));
        grid_rect.localPosition = new Vector2(0, (mask_rect.rect.height - grid_rect.rect.height) / 2);
    }

    public void back_to_opmenu() {
        Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Op_Menu, false, false);
    }
    /// <summary>
    /// Index 0 switches to the gold shop at once. Any other index first requests the diamond shop
    /// data, and the switch happens only in GetDiamondShopCallback.
    /// </summary>
    public void shop_type_btn_click(int index)
    {
        if (index == 0)
            Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.ShopJinbi_menu, false, false);
        else
            appy_diamoninfo();

    }

    /// <summary>
    /// Sends request 1034. The submenu changes only when the response arrives.
    /// </summary>
    void appy_diamoninfo()
    {
        if (!Define.has_call_back)
            return;
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1034, GetDiamondShopCallback, null, true);

        Define.has_call_back = false;

        TimeOutManager.getInstance().start_timer();
    }

    void GetDiamondShopCallback(ActionResult actionResult)
    {
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
        Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.ShopZuanshi_menu, false, false);
    }

    void refresh_diamond()
    {
        diamond_purchase.refresh();
    }

    /// <summary>
    /// Matches init_items_with_count except that it sets no count label. It reads exactly six ids,
    /// and a slot whose id is -1 is left as it was.
    /// </summary>
    void init_items(shop_contaner_item item_contaner, int[] id_vec)
    {
        for (int i = 0; i < 6; i++)  {
            int id = id_vec[i];
            if (id != -1) {
                shopitem item = item_contaner.item_list[i];
                item.gameObject.SetActive(true);
                item.id = id;

                string prices = Base_Data.item[id].price;
                string[] price_vec = prices.Split('|');
                int price = int.Parse(price_vec[0]);
                int type = 1;
                if (price != 0)
                {
                    type = 1;
                    item.costImg.sprite = gold_icon;
                }
                else
                {
                    type = 2;
                    price = int.Parse(price_vec[1]);
                    item.costImg.sprite = diamon_icon;
                }

                string key = "name_" + Base_Data.item[id].name_key;
                string value = Language_manager.get_value(Define.string_type.Item, key);

                item.name.text = value;
                item.itemImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_ITEM, Base_Data.item[id].icon_index);
                item.cost.text = Common.convert_int_to_string(price);
                item.costtype = type;

                item.cost_count = price;

                item.des_info = Language_manager.get_value(Define.string_type.Item, "des_" + Base_Data.item[id].name_key);

                MyButton.Get(item.gameObject).onClick = null;
                MyButton.Get(item.gameObject).onClick = item_click;
                Common.setButtonEventListener(item.gameObject);
            }
        }
    }

    void init_items_with_count(shop_contaner_item item_contaner, int[] id_vec)
    {
        for (int i = 0; i < 6; i++)  {
            int id = id_vec[i];
            if (id != -1) {
                shopitem item = item_contaner.item_list[i];
                item.gameObject.SetActive(true);
                item.id = id;

                string prices = Base_Data.item[id].price;
                string[] price_vec = prices.Split('|');
                int price = int.Parse(price_vec[0]);
                int type = 1;
                if (price != 0)
                {
                    type = 1;
                    item.costImg.sprite = gold_icon;
                }
                else
                {
                    type = 2;
                    price = int.Parse(price_vec[1]);
                    item.costImg.sprite = diamon_icon;
                }

                string key = "name_" + Base_Data.item[id].name_key;
                string value = Language_manager.get_value(Define.string_type.Item, key);

                item.name.text = value;
                item.itemImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_ITEM, Base_Data.item[id].icon_index);
                item.cost.text = Common.convert_int_to_string(price);

				// Shows Shop_Count, the same number of units that AddItemCallback adds to stock
				// per purchase.
				item_contaner.item_count_list[i].text = Base_Data.item[id].Shop_Count.ToString();


                item.costtype = type;

                item.cost_count = price;

                item.des_info = Language_manager.get_value(Define.string_type.Item, "des_" + Base_Data.item[id].name_key);

                MyButton.Get(item.gameObject).onClick = null;
                MyButton.Get(item.gameObject).onClick = item_click;
                Common.setButtonEventListener(item.gameObject);
            }
        }
    }

	/**
	 * 设定种子界面位置
	 */
	public void setSeedContanerPosition()
	{
		// Pins the grid at y = −220, keeping x, and turns scrolling off so the list stays put.
		// buy_seed_callback turns scrolling back on once the field tutorial state reads false.
		grid_rect.localPosition = new Vector2(grid_rect.localPosition.x,-220);
		ScrollRect rect = mask_rect.GetComponent<ScrollRect>();
		rect.enabled = false;
	}
}
