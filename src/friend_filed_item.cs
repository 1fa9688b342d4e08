/*
 * Shows one plot of a friend's farm from Game_Data.friend_fields, with the same per-frame
 * countdown as an own plot, but its onClickCallBack does nothing. refershField draws the plot by
 * state and starts or stops the countdown, and Update switches a plot to kHarvest when its time
 * runs out. Clicking a ripe crop while GameSetting.Instance.FriendLandsClickCount is above zero
 * sends a request naming the land and the friend; the reply grants gold and exp and uses up one of
 * those clicks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using System.IO;

public class friend_filed_item : MonoBehaviour {
	// inspector参数
	public Image bg;
	public Text clock;
	public Image indext;
	public Image itemImg;
	public Text name;
	public Text buttonName;
	public GameObject LockObj;
	public GameObject ButtonObj;
	public Image BtnImg;

	[HideInInspector]
	public int field_id;

	// 是否是计时状态
	bool state_timer = false;
	Define.Seed_state seed_state;
	/// <summary>
	/// Name of the friend whose farm is shown; sent as Name with each collect request.
	/// </summary>
	[HideInInspector]
	public string friend_name=string.Empty;
	// Use this for initialization
	void Awake () {
		MyButton.Get(itemImg.gameObject).onClick = seed_click;
		Common.setButtonEventListener(itemImg.gameObject);
		name.gameObject.SetActive(true);
	}
	void Start () {
		
	}
	
	// 是否允许开始计时
	public void start_time(bool state)
	{
		state_timer = state;
	}	
	// 每帧更新
	void Update () {
		// Runs only while refershField has started the countdown for a growing plot.
		if (state_timer== false) 
		{
			return;
		}
		else
		{
			TimeSpan timespan = Game_Data.friend_fields[field_id].harvest_time-System.DateTime.Now;
			if (timespan <= TimeSpan.Zero)	//小于等于0 收获时间到了
			{
				Game_Data.friend_fields[field_id].state = Define.Field_state.kHarvest;
				// Ripe plots use the fourth growth icon, icon_list[3].
				int phase = Base_Data.plant[Game_Data.friend_fields[field_id].seed_id].icon_list[3];
				itemImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SEED, phase);

				refershField();
			}
			else
			{
				string time_text = timespan.ToString();
				// Shows hh:mm:ss, the first eight characters of TimeSpan.ToString for spans under
				// a day.
				clock.text = time_text.Substring(0,8);
			}
		}
	}
	public void onClickCallBack()
	{
	}
	#region WebMsg
	public void refershField()
	{
		Common.log("土地状态"+field_id+"/"+Game_Data.friend_fields[field_id].state);
		switch (Game_Data.friend_fields[field_id].state) {
		case Define.Field_state.kLocked:
			start_time(false);
			clock.text = string.Empty;
			itemImg.gameObject.SetActive(false);
			LockObj.SetActive(true);
			// Locked and empty plots put the tip text stored under the key wei in front of their
			// labels.
			buttonName.text = Language_manager.get_value(Define.string_type.Tip, "wei")+Language_manager.get_value(Define.string_type.Ui,"field_locked");
			name.text = string.Empty;
			break;
		case Define.Field_state.kOpenSpace:
			clock.text = string.Empty;
			LockObj.SetActive(false);
			buttonName.text = Language_manager.get_value(Define.string_type.Ui,"field_kaiken");
			name.text = string.Empty;
			break;
		case Define.Field_state.kSeed:
			itemImg.gameObject.SetActive(false);
			LockObj.SetActive(false);
			clock.text = string.Empty;
			start_time(false);
			buttonName.text = Language_manager.get_value(Define.string_type.Tip, "wei")+ Language_manager.get_value(Define.string_type.Ui,"field_bozhong");
			name.text = string.Empty;		
			break;
		case Define.Field_state.kWeed:
			buttonName.text = Language_manager.get_value(Define.string_type.Ui,"field_chucao");
			break;
		case Define.Field_state.kWatering:
			buttonName.text = Language_manager.get_value(Define.string_type.Ui,"field_jiaoshui");
			break;
		case Define.Field_state.kShifei:
			buttonName.text = Language_manager.get_value(Define.string_type.Ui,"field_shifei");
			break;
		case Define.Field_state.kSpeedUp:
			itemImg.gameObject.SetActive(true);
			LockObj.SetActive(false);
			buttonName.text =  Language_manager.get_value(Define.string_type.Ui,"field_speed");
			start_time(true);
			string seed_name = Base_Data.plant [Game_Data.friend_fields [field_id].seed_id].name_key;
			name.text = Language_manager.get_value(Define.string_type.Item, "name_"+seed_name)+ Language_manager.get_value(Define.string_type.Tip, "seed");
			break;
		case Define.Field_state.kHarvest:
			start_time(false);
			clock.text = "00:00:00";
			itemImg.gameObject.SetActive(true);
			int phase = Base_Data.plant [Game_Data.friend_fields [field_id].seed_id].icon_list[3];
			itemImg.sprite=Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SEED, phase);
			Common.log("种子图片索引" + phase);
			buttonName.text = Language_manager.get_value(Define.string_type.Tip, "chengshu");
			string seed_harvest_name = Base_Data.plant [Game_Data.friend_fields [field_id].seed_id].name_key;
			name.text = Language_manager.get_value(Define.string_type.Item, "name_"+seed_harvest_name)+Language_manager.get_value(Define.string_type.Tip, "guoshi");
			break;
		default:
			break;
		}
	}
	
	#endregion
	/// <summary>
	/// Only ripe plots respond; with zero or fewer visit clicks left a tip is shown instead of a
	/// request.
	/// </summary>
	public void seed_click(GameObject go) {
		if (Game_Data.friend_fields [field_id].state == Define.Field_state.kHarvest) {
			if (GameSetting.Instance.FriendLandsClickCount <= 0) {
				Common.tip(Language_manager.get_value(Define.string_type.Tip, "friend_vist_max"));
			} else {
				ClickFriendSeedClick();
			}
		}
	}

	private void ClickFriendSeedClick()
	{
		// A pending request makes the click a no-op, not a retry.
		if (Define.has_call_back == false) 
		{
		    return;
		}
	    
        ActionParam ap = new ActionParam();
	    // Land ids go out one-based, as field_id + 1.
	    ap["LandId"] = field_id+1;
        ap["Name"] = friend_name;
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1089, ClickFriendSeedCallback, ap, true);

	    Define.has_call_back =false;
	    TimeOutManager.getInstance().start_timer();         
	}

    /// <summary>
    /// MSG is a list of type_count pairs separated by '|'. Type 0 adds gold and type 1 adds exp,
    /// each appended to the tip text; other types are skipped. For 0_50|1_20 the player gets 50
    /// gold and 20 exp, listed in one tip.
    /// </summary>
    private void ClickFriendSeedCallback(ActionResult actionResult)
	{
	   string Msg = actionResult["MSG"].ToString();
	   string[] message = Msg.Split('|');
	   string ShowText = Language_manager.get_value(Define.string_type.Tip, "get");
		for (int i = 0; i < message.Length; i++) {
			string item = message[i];
			string[] items = item.Split('_');
			int type = int.Parse (items[0]);
			int count = int.Parse (items [1]);
			switch (type) {
			    case 0:
				    Define.UI_Root_mngr.add_gold (count);
				    ShowText = ShowText + Language_manager.get_value(Define.string_type.Tip, "gold") + count;
				    break;
			    case 1:
				    Define.UI_Root_mngr.add_exp (count);
				    ShowText = ShowText + Language_manager.get_value(Define.string_type.Tip, "exp") + count;
				    break;
		    }
		}
	   Common.tip (ShowText);
	   // One visit click is used up only after a reply arrives.
	   GameSetting.Instance.FriendLandsClickCount--;
	   Define.has_call_back = true;
	   TimeOutManager.getInstance().stop_timer();
	}
}
