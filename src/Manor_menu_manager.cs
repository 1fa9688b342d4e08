/*
 * Hub menu for the manor. It shows tip badges for harvestable fields and a finished river-god
 * task, and opens the field, river-god and fishing submenus. The river-god and fishing buttons
 * first request data from the server, guarded by Define.has_call_back and the timeout timer, and
 * switch menus only in their callbacks. Locked features show a tip made from a prefix plus the
 * localized "unlock" text.
 */
using UnityEngine;
using ProtoBuf;
using Protocol;
using Model.DataModel;
using Model.NetMessge;
using Model.Enum;
using System;

public class Manor_menu_manager : MonoBehaviour
{
	public GameObject field_tip;
	public GameObject rivergod_tip;

	/// <summary>
	/// Advances the field tutorial only when it is at step 1.
	/// </summary>
	void Start()
	{
		if(TutoralManager.getInstance().current_type == Define.Tutoral_Type.FieldTutoral && TutoralManager.getInstance().currentStep == 1)
		{
			TutoralManager.getInstance().Next(Define.Tutoral_Type.FieldTutoral);
		}
	}
	
	void OnEnable()
	{
		// The field badge shows only if the field menu is unlocked and at least one entry in
		// Red_Dot.can_harvest is true.
		field_tip.SetActive(false);
		if(Common.get_menu_state(Define.UI_submenu.Field_Menu))
		{
			foreach(bool can_harvest in Red_Dot.can_harvest)
			{
				if(can_harvest)
				{
					field_tip.SetActive(true);
					break;
				}
			}
		}
		rivergod_tip.SetActive(Red_Dot.has_river_god_complete && Common.get_menu_state(Define.UI_submenu.Rivergod_menu));
	}
	
	public void back_to_op_menu()
	{
		if(!Define.has_call_back)
		{
			return;
		}
		Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Op_Menu, true, true);
	}
	
	/// <summary>
	/// Locked river-god access shows a tip and sends no request.
	/// </summary>
	public void yutang_visit_OnClick()
	{
		if(Common.get_menu_state(Define.UI_submenu.Rivergod_menu))
		{
			apply_rivergod_info();
		}
		else
		{
			string tip_msg = "8-1" + Language_manager.get_value(Define.string_type.Tip, "unlock");
			Common.tip(tip_msg);
		}
	}
	
	void apply_rivergod_info()
	{
		if(!Define.has_call_back)
		{
			return;
		}
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
		Net.Instance.Send(1042, GetRiverGodTaskCallback, null, true);
		
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
	}
	
	void GetRiverGodTaskCallback(ActionResult actionResult)
	{
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
		Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Rivergod_menu, false, false);
	}
	
	public void yutang_enter_OnClick()
	{
		if(Common.get_menu_state(Define.UI_submenu.Fish_menu))
		{
			apply_fish_msg();
		}
		else
		{
			string tip_msg = "6-1" + Language_manager.get_value(Define.string_type.Tip, "unlock");
			Common.tip(tip_msg);
		}
	}
	
	public void field_visit_OnClick()
	{
		// Always shows the tip, whatever the unlock state.
		string tip_msg = "2-1" + Language_manager.get_value(Define.string_type.Tip, "unlock");
		Common.tip(tip_msg);
	}
	
	/// <summary>
	/// Switches to the field menu without a server request, then advances the field tutorial.
	/// </summary>
	public void field_enter_OnClick()
	{
		if(!Define.has_call_back)
		{
			return;
		}

		Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Field_Menu, false, true);
		TutoralManager.getInstance().Next(Define.Tutoral_Type.FieldTutoral);
	}

	void apply_field_msg()
	{
		if(!Define.has_call_back)
		{
			return;
		}
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
		Net.Instance.Send(1029, GetLandDatasCallback, null, true);
		
		Define.has_call_back = true;
		TimeOutManager.getInstance().start_timer();
	}

	/// <summary>
	/// Rebuilds Game_Data.fields as six fresh fields, then fills them in the order of LandsData's
	/// keys. harvest_time is now plus the remaining time. Seed 0 marks an empty plot (kSeed). For a
	/// planted plot, the grow time is looked up by seed id, and the state is kHarvest when no time
	/// remains, otherwise kSpeedUp. For example, a NeedTime of 2 hours gives harvest_time = now +
	/// 2h and kSpeedUp. Fields with no matching land keep their default values.
	/// </summary>
	void GetLandDatasCallback(ActionResult actionResult)
	{
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();

		Game_Data.fields.Clear();
		for(int i = 0; i < 6; i++)
		{
			Field new_field = new Field();
			Game_Data.fields.Add(new_field);
		}

		int field_index = 0;
		foreach(int land_id in GameSetting.Instance.LandsData.Keys)
		{
			LandData land = GameSetting.Instance.LandsData[land_id];
			Field field = Game_Data.fields[field_index];
			field.seed_id = land.SeedId;
			field.harvest_time = DateTime.Now + land.NeedTime;
			if(land.SeedId == 0)
			{
				field.state = Define.Field_state.kSeed;
			}
			else
			{
				int grow_hours = Base_Data.plant[land.SeedId - 501].grow_time;
				field.need_growing_time = new TimeSpan(grow_hours, 0, 0);
				if(land.NeedTime <= TimeSpan.Zero)
				{
					field.state = Define.Field_state.kHarvest;
				}
				else
				{
					field.state = Define.Field_state.kSpeedUp;
				}
			}
			field_index++;
		}
		Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Field_Menu, false, true);
	}

	void apply_fish_msg()
	{
		if (!Define.has_call_back)
		{
			return;
		}
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
		Net.Instance.Send(1046, GetFishingInfoDataCallback, null, true);
		
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
	}

	void GetFishingInfoDataCallback(ActionResult actionResult)
	{
		// Values arrive as objects and are parsed through their string form.
		Game_Data.FreeGoldFishingCount = int.Parse(actionResult["FreeFishingCount"].ToString());
		Game_Data.GoldFishingCost = int.Parse(actionResult["GoldFishingCost"].ToString());
		// A cost of zero from the server is replaced with 1000.
		if (Game_Data.GoldFishingCost == 0)
		{
			Game_Data.GoldFishingCost = 1000;
		}
		string tmp = actionResult["DiamondFishingTime"].ToString ();
		Game_Data.DiamondFishingTime = Convert.ToDateTime (tmp);

		Define.has_call_back = true;
		Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Fish_menu, false, true);
		// The timeout timer is stopped only after the fishing menu has been opened.
		TimeOutManager.getInstance().stop_timer();
		TutoralManager.getInstance().Next(Define.Tutoral_Type.FishingTutoral);
	}
}
