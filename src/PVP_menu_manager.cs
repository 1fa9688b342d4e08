/*
 * Shows the list of PVP opponents and handles challenging them, viewing their details, sending
 * friend requests and refreshing the list. The list can be refreshed free on a timer or for
 * diamonds. init copies Game_Data.pvp_target_Data into the fixed item_list slots and rebinds each
 * slot's click handlers; it reruns on enable and after each refresh reply. Challenge and head-icon
 * clicks share one request, and apply_type tells its callback whether to start the battle or open
 * the info popup. Requests follow the shared Define.has_call_back flag and the timeout timer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class PVP_menu_manager : MonoBehaviour
{
	public RectTransform Contaner;
	public List<pvp_item> item_list = new List<pvp_item>();
	public Text TimeText;
    public GameObject ShuaXinObj;
    public GameObject ZhuansObj;
	GameObject pvp_element;
	/// <summary>
	/// After init this is true only when no opponent has WinDetailInfo 2, that is, none is still
	/// open to challenge.
	/// </summary>
	bool all_battle_state = true;
    bool can_rest;
	bool apply_type;
	pvp_item current_pvp_item;
	/// <summary>
	/// Indexed by pvp_data.RankType, so rank types must lie between 0 and 5.
	/// </summary>
	Color[] colors = new Color[] { Common.set_color_by_int(160, 110, 60, 255), Common.set_color_by_int(222, 222, 222, 255), Common.set_color_by_int(255, 200, 0, 255), Common.set_color_by_int(70, 200, 230, 255), Common.set_color_by_int(230, 70, 160, 255), Common.set_color_by_int(255, 125, 0, 255) };
    void Awake()
    {
        ZhuansObj.SetActive(false);
    }
	public void back_to_op_menu()
	{
		if (!Define.has_call_back)
			return;
		Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.pvp_main_menu, false, false);
	}
	void OnEnable()
	{
		init();
	}
	void init()
	{
		bool temp = true;
		int index = 0;
		all_battle_state = true;
        foreach (Pvp_target_Data pvp_data in Game_Data.pvp_target_Data.Values)
		{
			// Slots are filled in dictionary enumeration order. item_list needs at least as many
			// entries as there are targets, and extra slots keep their old content.
			pvp_item item = item_list[index];
			///匹配数据
			item.NameText.text = pvp_data.RoleName;
			item.name = pvp_data.RoleName;
			item.RankText.text = Define.rank_type[pvp_data.RankType];
			item.RankText.color = colors[pvp_data.RankType];
			item.attack_text.color = colors[pvp_data.RankType];
			item.id = pvp_data.ID;
			if (!pvp_data.HeadImg.Equals(string.Empty))
				item.icon_img.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SAMLL_HERO, int.Parse(pvp_data.HeadImg));
			else
				print("头像id 为空" + pvp_data.ID);
			item.attack_text.text = pvp_data.WinPoint.ToString();
			//清除绑定点击事件
			MyButton temp_tiaozhan = MyButton.Get(item.Button_Challenge);
			// Removing each handler before adding it keeps a single handler per slot, although
			// init runs on every enable and every refresh reply.
			temp_tiaozhan.onClick -= new MyButton.VoidDelegate(tiaozhan_onclik);
			MyButton temp_add = MyButton.Get(item.Button_Add);
			temp_add.onClick -= new MyButton.VoidDelegate(add_onclick);
			MyButton temp_head_icon = MyButton.Get(item.icon_img.gameObject);
			temp_head_icon.onClick -= new MyButton.VoidDelegate(head_icon_click);

			//绑定点击事件
			MyButton tiaozhan = MyButton.Get(item.Button_Challenge);
			tiaozhan.onClick += new MyButton.VoidDelegate(tiaozhan_onclik);
			MyButton add = MyButton.Get(item.Button_Add);
			add.onClick += new MyButton.VoidDelegate(add_onclick);
			MyButton head_icon = MyButton.Get(item.icon_img.gameObject);
			head_icon.onClick += new MyButton.VoidDelegate(head_icon_click);
			Common.setButtonEventListener(item.Button_Challenge);
			Common.setButtonEventListener(item.Button_Add);
			Common.setButtonEventListener(item.icon_img.gameObject);

			///初始化状态

			//显示状态
			item.winObj.SetActive(false);
			item.loseObj.SetActive(false);
			item.Button_Challenge.SetActive(false);
			item.Button_Add.SetActive(false);



			// WinDetailInfo 0 shows the lose mark, 1 the win mark and 2 the challenge button. The
			// add-friend button is hidden in every case.
			if (pvp_data.WinDetailInfo == 0)
			{
				item.winObj.SetActive(false);
				item.loseObj.SetActive(true);
				item.Button_Challenge.SetActive(false);
				all_battle_state = all_battle_state && temp;
			}
			if (pvp_data.WinDetailInfo == 1)
			{
				item.winObj.SetActive(true);
				item.loseObj.SetActive(false);
				item.Button_Challenge.SetActive(false);
				all_battle_state = all_battle_state && temp;
			}
			if (pvp_data.WinDetailInfo == 2)
			{
				item.winObj.SetActive(false);
				item.loseObj.SetActive(false);
				item.Button_Challenge.SetActive(true);
				all_battle_state = all_battle_state && !temp;
			}
			index++;
		}
	}
	void Update()
	{
        
		// TimeSpan.ToString gives hh:mm:ss plus any fraction, so Substring(0, 8) keeps the clock
		// part: 1 h 5 m 3.5 s prints "01:05:03.5000000" and shows "01:05:03". During the cooldown
		// the diamond option replaces the free one, and can_rest blocks shuaxin_click.
		TimeSpan ts = Game_Data.RequestFreePVPFreashTime - DateTime.Now;
		if (ts <= TimeSpan.Zero)
		{
            ShuaXinObj.SetActive(true);
            ZhuansObj.SetActive(false);
			can_rest = true;
			TimeText.text = "00:00:00";
		}
		else
		{
            ShuaXinObj.SetActive(false);
            ZhuansObj.SetActive(true);
			can_rest = false;
			string time = ts.ToString();
			TimeText.text = time.Substring(0, 8);
		}
	}
	void tiaozhan_onclik(GameObject go)
	{

		// The buttons must be direct children of the pvp_item object, since the item is found
		// through the parent.
		pvp_item item = go.transform.parent.GetComponent<pvp_item>();
		apply_type = false;
		apply_tiaozhan(item.id);
	}
	void add_onclick(GameObject go)
	{
		pvp_item item = go.transform.parent.GetComponent<pvp_item>();
		// Remembered so that AddFriendCallback can hide this slot's add button.
		current_pvp_item = item;
		if (Game_Data.friends_list.Count < Define.Max_Friends_Count)
			apply_add_friend(item.name);
		else
		{
			string info = Language_manager.get_value(Define.string_type.Tip, "friend_maxcount");
			Common.tip(info);
		}
	}
	void apply_add_friend(string name)
	{
		if (!Define.has_call_back)
			return;
		string target_name = name;
		ActionParam param = new ActionParam();
		param["Name"] = target_name;
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream);
		Net.Instance.Send(1022, AddFriendCallback, param);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();

	}
	void AddFriendCallback(ActionResult actionResult)
	{
		string str = Language_manager.get_value(Define.string_type.Tip, "friend_apply_info");
		Common.tip(str);
		current_pvp_item.Button_Add.SetActive(false);

		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
	}
	void head_icon_click(GameObject go)
	{
		pvp_item item = go.transform.parent.GetComponent<pvp_item>();
		current_pvp_item = item;
		// Sends the same challenge request, but apply_type true makes the reply open the info
		// popup instead of the battle.
		apply_type = true;
		apply_tiaozhan(item.id);
	}
	void goto_info_pop_menu(int index)
	{

		pvp_info_pop_menu_manager manager = Define.UI_Root_mngr.open_popmenu_and_get_manager<pvp_info_pop_menu_manager>(Define.UI_popmenu.Pvp_info_popmenu);

        Pvp_target_Data pvp_data = Game_Data.pvp_target_Data[index];
		// Removing first prevents a second subscription if this manager was already registered on
		// the popup. Friend requests from the popup go through apply_add_friend, and its reply
		// hides current_pvp_item's add button.
		manager.OnAddFriendCallback -= new pvp_info_pop_menu_manager.AddFriendDelegate(this.apply_add_friend);
		manager.OnAddFriendCallback += new pvp_info_pop_menu_manager.AddFriendDelegate(this.apply_add_friend);
		int title = 0;
		// The shown power is the sum of Common.get_attack_count over every hero in pvp_army_data.
		foreach (Model.DataModel.HeroData heroData in Game_Data.pvp_army_data.herodata)
			title += Common.get_attack_count(heroData);
		manager.init(pvp_data.RoleName, pvp_data.HeadImg, title, false, Game_Data.pvp_army_data);
	}

	void apply_tiaozhan(int id)
	{
		if (!Define.has_call_back)
			return;
		ActionParam param = new ActionParam();
		param["ID"] = id;
		// Stored before sending because RequestPVPFightClick and PVP_info_manager.send_failure
		// both read this id.
		Game_Data.pvp_target_id = id;
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream);
		Net.Instance.Send(1061, RequestPVPFightClick, param);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();

	}

	void RequestPVPFightClick(ActionResult actionResult)
	{
		if (!apply_type)
		{
			Define.is_friend_pvp = false;
			Define.UI_Root_mngr.switch_to_pvp();
		}
		else
		{
			goto_info_pop_menu(Game_Data.pvp_target_id);
		}
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
	}
	public void shuaxin_click()
	{
		if (can_rest)
        {
            // Clears any price left from an opened diamond prompt. The free refresh uses action
            // 1071, while the paid one uses 1072.
            cost = 0;
			apply_pvp_target();
        }
	}
    int cost = 0;
    bool top_limt=false;

    public void zuanshi_shuaxin()
    {

        Tip_popmenu tip_Popmenu = Define.UI_Root_mngr.open_popmenu_and_get_manager<Tip_popmenu>(Define.UI_popmenu.Tip_popmenu, true);
        string tip = string.Empty;
        // The next paid-refresh number keys the price table: after 0 paid refreshes, entry 1's
        // price is shown. Once the number exceeds the table's count, the limit message is shown
        // and cost is 0.
        int MAXCOUNT = Game_Data.PVPDiamondFreashCount + 1;

        if (MAXCOUNT > Base_Data.pvpcostData.Count)
        {
			cost = 0;
			top_limt = true;
            tip = Language_manager.get_value(Define.string_type.Tip, "pvp_ref_max");

        }
        else
        {
            cost = Base_Data.pvpcostData[MAXCOUNT].cost;
            string temp = Language_manager.get_value(Define.string_type.Tip, "pvp_need");
            tip =temp+  cost + Language_manager.get_value(Define.string_type.Tip, "diamond");
        }

        string title = Language_manager.get_value(Define.string_type.Tip, "pvp_fast_ref");

        tip_Popmenu.init(title, tip);

        tip_Popmenu.sure_click -= tip_sure_click;
        // Plain assignment leaves tip_sure_click as the only confirm handler.
        tip_Popmenu.sure_click = tip_sure_click;


    }
    void tip_sure_click()
    {
        // At the limit the confirm does nothing. Otherwise the diamond balance is checked locally
        // before the request is sent.
        if (top_limt==true)
        {
        }
        else if (Game_Data.tribe.diamond - cost >= 0)
        {
            DiamondRefreashPVPTargets();
        }
        else
        {
            string info = Language_manager.get_value(Define.string_type.Tip, "notenough_diamond");
            Common.tip(info);
        }
    }



	void apply_pvp_target()
	{
		if (!Define.has_call_back)
			return;
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream);
		Net.Instance.Send(1071, GetPVPTargetsClick);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
	}

	void GetPVPTargetsClick(ActionResult actionResult)
	{
        // The free cooldown restarts locally at two hours from now instead of being read from the
        // reply.
        Game_Data.RequestFreePVPFreashTime = DateTime.Now.AddHours(2.0);
        current_pvp_item = null;
		init();
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
	}
    void DiamondRefreashPVPTargets()
    {
        if (!Define.has_call_back)
            return;
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream);
        Net.Instance.Send(1072, DiamondRefreashPVPTargetsCallback);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }

    void DiamondRefreashPVPTargetsCallback(ActionResult actionResult)
    {
        // Diamonds are deducted and the paid-refresh count raised locally only when a price was
        // set, after which the root manager's refresh_date is called.
        if (cost!=0)
        {
            Game_Data.tribe.diamond -= cost;
            cost = 0;
            Define.UI_Root_mngr.refresh_date();
            Game_Data.PVPDiamondFreashCount++;
        }
        
        current_pvp_item = null;
        init();
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }



    public void reset_ui()
    {
        init();
    }
}
