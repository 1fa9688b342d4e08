/*
 * Runs the main operations menu. It shows the hero name, the head icon and the tribe prosperity
 * bar, updates the notification dots every frame, and sends button presses to submenus.
 * Server-backed buttons go through a request method that sends a numbered action, clears the
 * shared Define.has_call_back flag and starts the timeout timer. The matching callback sets the
 * flag again, stops the timer and opens the submenu. Entry points return early while the flag is
 * false, so only one request is outstanding at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Op_menu_manager : MonoBehaviour
{

	public Image headIcon;
	public Text nameText;
	public Image tribExp;
	public Text tribinfo;
	public Text tribLv;
	public GameObject sign_in_tip;
	public GameObject mail_tip;
	public GameObject store_tip;
	public GameObject friend_tip;
	public GameObject task_tip;
	public System.Collections.Generic.List<GameObject> btn_list = new System.Collections.Generic.List<GameObject>();
	// Use this for initialization
	private void Awake()
	{
		MyButton.Get(headIcon.gameObject).onClick = headicon_click;
		Common.setButtonEventListener(headIcon.gameObject);
		for (int i = 0; i < btn_list.Count; ++i)
		{
			Common.set_event_listener(btn_list[i]);
		}

	}

	void Start()
	{
		nameText.text = Game_Data.HeroName;
	}
	public void headicon_click(GameObject go)
	{
        Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.HeadIcon_menu, false, false);
	}


	public void switch_to_battle_menu()
	{
		Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Risk_Menu, true, false);
		TutoralManager.getInstance().Next(Define.Tutoral_Type.StartBattleTutoral);
	}

	public void exit_game()
	{

		Application.Quit();
		Application.LoadLevel("new_game");
	}
	public void switch_to_setting_menu()
	{

		Setting_Pop_Menu_manager manager = Define.UI_Root_mngr.open_popmenu_and_get_manager<Setting_Pop_Menu_manager>(Define.UI_popmenu.Setting_Popmenu);
		manager.init();
	}
	public void switch_to_friend_menu()
	{
		if (!Define.has_call_back)
			return;
		Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.friends_menu, false, false);
	}

	public void switch_to_shop_menu()
	{
		if (!Common.get_menu_state(Define.UI_submenu.Shop_menu))
		{
			string str = "2-1" + Language_manager.get_value(Define.string_type.Tip, "unlock");
			Common.tip(str);
		}
		else
		{
			if (!Define.has_call_back)
				return;
			apply_shop_info();
		}

	}
	public void switch_to_notice_menu()
	{
		if (!Define.has_call_back)
			return;
		Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Notice_menu, false, false);

	}

	public void switch_to_task_menu()
	{
		if (!Define.has_call_back)
			return;
		Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Task_menu, false, false);
	}
	public void switch_to_achievement_menu()
	{
		tip();
	}
	public void switch_to_activity_menu()
	{

		tip();
	}
	public void switch_to_yueka_menu()
	{
		tip();
	}
	public void switch_to_xinxiang_menu()
	{
		if (!Define.has_call_back)
			return;
		apply_mails();
	}
	public void switch_to_xinyang_menu()
	{
		tip();
	}
	public void switch_to_qiandao_menu()
	{
		if (!Define.has_call_back)
			return;
		apply_sign();
	}
	void apply_sign()
	{
		if (!Define.has_call_back)
			return;
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream);
		Net.Instance.Send(1033, GetSignInfoCallback);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();

	}
	void GetSignInfoCallback(ActionResult actionResult)
	{
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
		// int.Parse and Convert.ToDateTime throw on malformed fields. The flag and timer have
		// already been restored at that point, but the submenu switch would be skipped.
		Game_Data.TotalSignDay = int.Parse(actionResult["TotalSignDay"].ToString());
		string signtime = actionResult["LastSignInTime"].ToString();
		Game_Data.LastSignInTime = Convert.ToDateTime(signtime);

		Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Qiandao_menu, false, false);

	}
	/// <summary>
	/// Opening the shop takes two round trips. Action 1037 is answered by GetSundryShopCallback,
	/// which then sends 1034, and only the second reply opens the shop menu.
	/// </summary>
	void apply_shop_info()
	{
		if (!Define.has_call_back)
			return;
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream);
		Net.Instance.Send(1037, GetSundryShopCallback);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();

	}
	void GetSundryShopCallback(ActionResult actionResult)
	{
		// The flag must be true before appy_diamoninfo runs, because that method's guard would
		// otherwise return and the shop would never open.
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
		appy_diamoninfo();
	}
	void appy_diamoninfo()
	{
		if (!Define.has_call_back)
			return;

		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream);
		Net.Instance.Send(1034, GetDiamondShopCallback);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
	}
	void GetDiamondShopCallback(ActionResult actionResult)
	{
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();

		Shop_menu_manager manager = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Shop_menu_manager>(Define.UI_submenu.Shop_menu, false, false);
		// While the field tutorial is unfinished, the seed container is positioned for it and the
		// tutorial is advanced each time the shop opens.
		if (!TutoralManager.getInstance().get_tutoral_state(Define.Tutoral_Type.FieldTutoral))
		{
			manager.setSeedContanerPosition();
			TutoralManager.getInstance().Next(Define.Tutoral_Type.FieldTutoral);
		}


	}
	/// <summary>
	/// The icon and tribe bar are redrawn every time the menu is enabled, not just once. The
	/// start-battle tutorial is shown 0.5 s later while it is still unfinished.
	/// </summary>
	private void OnEnable()
	{
		rest_hero_icon();
		reset_trib_info();
		if (!TutoralManager.getInstance().get_tutoral_state(Define.Tutoral_Type.StartBattleTutoral))
		{
			Invoke("delay_show_tutoral", 0.5f);
		}
	}

	void Update()
	{
		refresh_red_dot();

	}
	void delay_show_tutoral()
	{
		TutoralManager.getInstance().show_tutoral_bytype(Define.Tutoral_Type.StartBattleTutoral);
	}
	void refresh_red_dot()
	{
		// Called every frame from Update. The sign-in dot shows while has_sign_in is false, and
		// the store dot lights once FreashSundryShopTime has passed and the shop is unlocked.
		sign_in_tip.SetActive(!Red_Dot.has_sign_in);
		mail_tip.SetActive(Red_Dot.has_new_mail);
		store_tip.SetActive(Game_Data.FreashSundryShopTime < DateTime.Now && Common.get_menu_state(Define.UI_submenu.Shop_menu));
		friend_tip.SetActive(Red_Dot.has_new_friend);
		task_tip.SetActive(Red_Dot.has_task_complete);
	}

	public void rest_hero_icon()
	{
		Sprite s = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SAMLL_HERO, Game_Data.HeadIconId);
		headIcon.sprite = s;
	}
	public void tip()
	{
		GameObject go = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/UI/Tips/TextTip");
		Text_tip t = go.GetComponent<Text_tip>();
		string info = "功能暂未开放，敬请期待！";
		t.init(info, 2);
	}

	void apply_mails()
	{
		if (!Define.has_call_back)
			return;
		ActionParam param = new ActionParam();
		int index = 1;
		int count = 20;
		param["PageIndex"] = index;
		param["PageSize"] = count;
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream);
		Net.Instance.Send(1051, GetMailBagCallback, param);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();

	}
	void GetMailBagCallback(ActionResult actionResult)
	{
		Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Xinxiang_menu, false, false);
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();

	}
	/// <summary>
	/// Below level 50 the bar fills between this level's and the next level's prosperity
	/// thresholds. With thresholds 100 and 300 and boom 200, fill = 1 - 100/200 = 0.5 and the text
	/// reads "200/300". At level 50 or above, boom is clamped to this level's threshold, so 1200
	/// against 1000 shows "1000/1000" and a full bar.
	/// </summary>
	void reset_trib_info()
	{
		int lv = Game_Data.tribe.level;
		if (lv < 50)
		{
			int bigExp = Base_Data.tribeLevelUpdateData[lv + 1].Prosperity;
			int samllExp = Base_Data.tribeLevelUpdateData[lv].Prosperity;
			int curexp = Game_Data.tribe.boom;
			if (curexp >= bigExp)
			{
				// The bar keeps its previous values until trib_lv_callback raises the level and
				// calls this method again. This can chain several level-ups if boom has passed
				// more than one threshold.
				apply_trib_lv_up();
			}
			else
			{
				tribExp.fillAmount = 1f - (float)(bigExp - curexp) / (bigExp - samllExp);
				tribinfo.text = curexp + "/" + bigExp;
				tribLv.text = "Lv." + Game_Data.tribe.level;
			}
		}
		else
		{
			int maxExp = Base_Data.tribeLevelUpdateData[lv].Prosperity;
			int curexp = Game_Data.tribe.boom;
			if (curexp > maxExp)
				curexp = maxExp;
			tribExp.fillAmount = 1f - (float)(maxExp - curexp) / maxExp;
			tribinfo.text = curexp + "/" + maxExp;
			tribLv.text = "Lv." + Game_Data.tribe.level;
		}
		Common.log("部落繁荣度" + Game_Data.tribe.boom);
	}

	/// <summary>
	/// A level-up can be needed while another request is outstanding, so the send is retried every
	/// 0.1 s until the flag frees.
	/// </summary>
	void apply_trib_lv_up()
	{
		if (!Define.has_call_back)
		{
			Invoke("delay_apply_lvup", 0.1f);
			return;
		}
		delay_apply_lvup();
	}
	void delay_apply_lvup()
	{
		if (!Define.has_call_back)
		{
			// Cancelling before rescheduling keeps at most one delay_apply_lvup call pending.
			CancelInvoke("delay_apply_lvup");
			Invoke("delay_apply_lvup", 0.1f);
			return;
		}
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream);
		Net.Instance.Send(1031, trib_lv_callback);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
	}
	void trib_lv_callback(ActionResult reslut)
	{
		// The level is raised locally without reading the reply. The redraw runs before the flag
		// is restored, so any further level-up it finds is deferred through Invoke.
		Game_Data.tribe.level += 1;
		reset_trib_info();
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
		Common.log("部落升级回调");

	}

}
