/*
 * Handles taps on a village building button. Press and release feedback is applied to the parent
 * object, and a click passes a chain of gates before opening the submenu named by
 * new_submenu_index. Most menus fetch data from the server first: the request method sends one
 * action, sets Define.has_call_back to false so later clicks are ignored, and starts the timeout
 * timer. Its callback sets the flag back, stops the timer and switches to the menu. The shop
 * chains two requests. After each click, parent_submenu_index picks which shortcut button sprite
 * is reset.
 */
using UnityEngine;
using System.Collections.Generic;


public class Village_Button : MonoBehaviour
{
	
	public Define.UI_submenu	new_submenu_index;		//簡易功能 要改
	public Define.UI_submenu    parent_submenu_index;	//主功能	
	/// <summary>
	/// Keeps the four MyButton handlers from being assigned twice.
	/// </summary>
	private bool 				has_inited = false;			
	void Awake(){
		if(has_inited){
			return ;
		}
		has_inited = true;
		MyButton.Get(gameObject).onDown  = this.press;	//下壓
		MyButton.Get(gameObject).onUp    = this.unpress;//點住移開
		MyButton.Get(gameObject).onExit  = this.unpress;//鬆開
		MyButton.Get(gameObject).onClick = this.clicked;//點擊
	}
	
	private void press(GameObject go){
		if(UI_Root_manager.get_current_ui() == Define.UI_submenu.Heroes_format_menu){//神明界面時 不可操作別的按鈕
			return ;
		}
		Define.UI_Root_mngr.home_mngr.bg_mngr.maunul_move();//美術行為
		// Feedback goes to the parent object, so the visual sits one level above the object that
		// holds this script.
		Common.btn_pressed2(go.transform.parent.gameObject);
	}
	private void unpress(GameObject go){
		Common.btn_unpressed(go.transform.parent.gameObject);
	}
	
	private void clicked(GameObject go){
		// The gates run in order: a pending server reply, the finishing state, the hero formation
		// screen, then whether the feature is unlocked. Only the last one shows a tip.
		if (!Define.has_call_back) {
			return ;
		}
		if (Define.FinshingState) {
			return;
		}
		if (UI_Root_manager.get_current_ui() == Define.UI_submenu.Heroes_format_menu) {//神明界面時 不可操作別的按鈕
			return ;
		}
		if (!Common.get_menu_state(new_submenu_index)) {//查此功能開啟否？開啟了才能點
			Common.tip(Language_manager.get_value(Define.string_type.Tip,"function_block"));
			return ;
		}
		// Open popups close before any branch runs, including the branches that then wait for a
		// server reply.
		Define.UI_Root_mngr.close_all_popmenus();

		switch (this.new_submenu_index) {
		case Define.UI_submenu.Heroes_format_menu ://神明界面
			Game_Data.copy_to_formation_plan_list (false);//複製要換神 的隊伍
			Heros_Format_Menu heros_format_menu = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Heros_Format_Menu> (Define.UI_submenu.Heroes_format_menu, false,true);
			heros_format_menu.init (false);
			break;
		case Define.UI_submenu.Rivergod_menu ://午夜試煉
			this.apply_rivergod_info ();
			break;
		case Define.UI_submenu.pvp_main_menu ://競技場
			this.apply_pvp_info ();
			break;
		case Define.UI_submenu.Shop_menu://商店
			this.apply_shop_info ();
			break;
		case Define.UI_submenu.Xinxiang_menu://郵箱法？ 郵件介面
			this.apply_mails ();
			break;
		case Define.UI_submenu.Qiandao_menu://簽到
			this.apply_sign ();
			break;
		case Define.UI_submenu.Field_Menu://田地
			// The field menu opens directly, without a server request.
			Define.UI_Root_mngr.switch_to_submenu (Define.UI_submenu.Field_Menu, false,true);
			break;
		case Define.UI_submenu.Fish_menu://釣魚
			this.apply_fish_msg ();
			break;
		default://其他，切換選單 無 呼叫callback ，更新 自己側 與 村莊UI
			// The ternary is always false here, because Heroes_format_menu has its own case above.
			Define.UI_Root_mngr.switch_to_submenu (new_submenu_index, false, (new_submenu_index == Define.UI_submenu.Heroes_format_menu)? true : false);
			break;
		}
		// Runs straight after the switch, so for server-backed menus it happens before the reply
		// arrives.
		Define.UI_Root_mngr.shortcut_mngr.reset_main_btn_sprite(this.parent_submenu_index);//更新選單
	}
	//神祗試煉
	private void apply_rivergod_info(){
		if (!Define.has_call_back) {
			return ;
		}
		NetWriter.SetUrl(GameSetting.GameHttpUrl,ResponseContentType.Stream,true);
		Net.Instance.Send (GameAction.A1042_ReadRiverGodTask,GetRiverGodTaskCallback,null);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
	}
	//神祗試煉 Callback
	private void GetRiverGodTaskCallback(ActionResult actionResult){
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
		Define.UI_Root_mngr.switch_to_submenu (Define.UI_submenu.Rivergod_menu,false,false);	
	}
	//競技場
	private void apply_pvp_info(){
		if (!Define.has_call_back) {
			return ;
		}
		NetWriter.SetUrl(GameSetting.GameHttpUrl,ResponseContentType.Stream,true);
		Net.Instance.Send (1060,GetPVPInfoDataClick,null);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
	}
	//競技場Callback
	private void GetPVPInfoDataClick(ActionResult actionResult){
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
		// Unlike the other replies, the arena switch passes true for both flags.
		Define.UI_Root_mngr.switch_to_submenu (Define.UI_submenu.pvp_main_menu,true,true);
	}
	//雜貨鋪？礦石？
	private void apply_shop_info(){
		if (!Define.has_call_back) {
			return ;
		}
		NetWriter.SetUrl(GameSetting.GameHttpUrl,ResponseContentType.Stream,true);
		Net.Instance.Send (GameAction.A1037_ReadSundryShop,GetSundryShopCallback 
		                   ,null);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
	}
	
	private void GetSundryShopCallback(ActionResult actionResult){
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
		// The shop needs both replies. The sundry reply triggers the diamond request (1034), and
		// only the diamond reply opens Shop_menu, with the timer restarted for the second request.
		appy_diamoninfo();
	}
	//鑽石商店
	private void appy_diamoninfo(){
		// In the shop chain, has_call_back was just set to true by the sundry callback, so this
		// check passes.
		if (!Define.has_call_back) {
			return ;
		}
		NetWriter.SetUrl(GameSetting.GameHttpUrl,ResponseContentType.Stream,true);
		Net.Instance.Send (1034,GetDiamondShopCallback,null); 
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
	}
	//鑽石商店 Callback
	private void GetDiamondShopCallback(ActionResult actionResult){
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
		Define.UI_Root_mngr.switch_to_submenu (Define.UI_submenu.Shop_menu,false,false);
	}
	//郵件
	private void apply_mails()
	{
		if (!Define.has_call_back) {
			return ;
		}
		ActionParam actionParam = new ActionParam ();
		// Always asks for the first page of 20 mails.
		int index = 1;
		int pageSize = 20;
		Debug.Log ("获取邮件列表= 当前页数 " + index + " 每页多少:" + pageSize);
		actionParam ["PageIndex"] = index;//第幾頁
		actionParam ["PageSize"] = pageSize;//每頁幾筆資料
		NetWriter.SetUrl(GameSetting.GameHttpUrl,ResponseContentType.Stream,true);
		Net.Instance.Send (1051,GetMailBagCallback,actionParam);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
	}
	//郵件Callback
	private void GetMailBagCallback(ActionResult actionResult){
		// Here the menu switch comes before the flag and timer are reset, the reverse of the other
		// callbacks.
		Define.UI_Root_mngr.switch_to_submenu (Define.UI_submenu.Xinxiang_menu,false,false);
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
	}
	//簽到系統
	private void apply_sign(){
		if (!Define.has_call_back) {
			return ;
		}
		NetWriter.SetUrl(GameSetting.GameHttpUrl,ResponseContentType.Stream,true);
		Net.Instance.Send(1033,GetSignInfoCallback,null);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
	}
	//簽到 Callback
	private void GetSignInfoCallback(ActionResult actionResult){
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
		// If TotalSignDay or LastSignInTime cannot be parsed, int.Parse or Convert.ToDateTime
		// throws and the sign-in menu is not opened.
		Game_Data.TotalSignDay = int.Parse(actionResult["TotalSignDay"].ToString());		//簽到的天數
		string LastSignInTime = actionResult ["LastSignInTime"].ToString();				//簽到的時間
		Game_Data.LastSignInTime = System.Convert.ToDateTime(LastSignInTime);               //格式化 時間排版
		Define.UI_Root_mngr.switch_to_submenu (Define.UI_submenu.Qiandao_menu,false,false);	//進入簽到介面
	}
	//田地資料？
	private void apply_field_msg(){
		if (!Define.has_call_back) {
			return ;
		}
		NetWriter.SetUrl(GameSetting.GameHttpUrl,ResponseContentType.Stream,true);
		Net.Instance.Send(1029,GetLandDatasCallback,null);                   
		Define.has_call_back = true;
		TimeOutManager.getInstance().start_timer();
	}
	//田地資料？Callback
	private void GetLandDatasCallback(ActionResult actionResult){
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
		Game_Data.fields.Clear();
		for(int i=0;i<6;i++){
			Field field = new Field ();
			Game_Data.fields.Add (field);
		}
		
		Dictionary<int,Model.DataModel.LandData>.KeyCollection keyColl = GameSetting.Instance.LandsData.Keys;
		int count = 0;
		foreach(int key in keyColl)
		{
			Model.DataModel.LandData landData = GameSetting.Instance.LandsData [key];
			Field info = Game_Data.fields [count];
			info.seed_id = landData.SeedId;
			// harvest_time is the current local time plus the server's remaining NeedTime.
			info.harvest_time = System.DateTime.Now + landData.NeedTime;
			// SeedId 0 marks an empty plot ready for seeding. Any other id maps to the plant table
			// by subtracting 501, so seed 503 reads plant[2].
			if (landData.SeedId == 0) {
				info.state = Define.Field_state.kSeed;
			} else {
				int grow_time = Base_Data.plant [landData.SeedId - 501].grow_time;//植物 ID轉 作物表index
				int need_growing_minute = grow_time;
				int need_growing_second = 0;
				// TimeSpan(int, int, int) takes hours, minutes and seconds, so grow_time 3 gives
				// 3:00:00.
				info.need_growing_time = new System.TimeSpan (need_growing_minute, need_growing_second, 0);
				
				// Zero or negative remaining time means the crop can be harvested; otherwise it is
				// still growing and shown as kSpeedUp.
				if (landData.NeedTime <= System.TimeSpan.Zero) {
					Game_Data.fields [count].state = Define.Field_state.kHarvest;
				} else {
					Game_Data.fields [count].state = Define.Field_state.kSpeedUp;
				}

			}
			count++;
		}
		Define.UI_Root_mngr.switch_to_submenu (Define.UI_submenu.Field_Menu,false,true);	//切換到 田地介面
	}
	//釣魚
	private void apply_fish_msg()
	{
		if (!Define.has_call_back) {
			return ;
		}
		NetWriter.SetUrl(GameSetting.GameHttpUrl,ResponseContentType.Stream,true);
		Net.Instance.Send (1046,GetFishingInfoDataCallback,null);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();	
	}
	//釣魚 Callback
	private void GetFishingInfoDataCallback(ActionResult actionResult){
		
		// The flag and timer are reset only after all three values parse, so a parse failure
		// leaves has_call_back false and the timer running.
		Game_Data.FreeGoldFishingCount = int.Parse (actionResult ["FreeFishingCount"].ToString());
		
		//玩家釣魚花費金幣
		Game_Data.GoldFishingCost = int.Parse (actionResult ["GoldFishingCost"].ToString());
		if (Game_Data.GoldFishingCost == 0){
			Game_Data.GoldFishingCost = 1000;
		}
		string DiamondFishingTime  = actionResult ["DiamondFishingTime"].ToString();
		Game_Data.DiamondFishingTime = System.Convert.ToDateTime(DiamondFishingTime);
		
		Define.has_call_back = true;		
		Define.UI_Root_mngr.switch_to_submenu (Define.UI_submenu.Fish_menu,false,true);
		TimeOutManager.getInstance ().stop_timer ();
	}
}
