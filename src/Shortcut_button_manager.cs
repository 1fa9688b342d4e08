/*
 * Manages the row of shortcut buttons, where controller i belongs to submenu enum value i + 1, so
 * lock checks, sprites and highlighting all use that offset. reset_main_btn_sprite greys out
 * locked buttons, lowlights the rest and highlights the button for the given submenu.
 * switch_to_submenu parses a submenu name and ignores it while a request is pending, during PvP
 * fighting or in boss mode. Otherwise it shows an unlock tip, fetches PvP info from the server
 * first, or switches directly. The PvP path clears has_call_back until the response arrives, which
 * also blocks further switching.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Protocol;

public class Shortcut_button_manager : MonoBehaviour {
	
	Define.UI_submenu current_btn_index;
	
	public List<Short_Cut_controller> shortcut_ctl = new List<Short_Cut_controller>();
	public List<Sprite> gary_sprite_list = new List<Sprite>();



	void Awake () {
		
		refresh_main_menu_tip_bubbles();
		
	}

	void refresh_main_menu_tip_bubbles () {
		
		for (int i = 0; i < shortcut_ctl.Count; i ++) shortcut_ctl[i].set_tip_bubble(false);
	}

	public void set_main_menu_state () {
		
		// Only the first five controllers are checked here, while reset_main_btn_sprite goes
		// through the whole list.
		for (int i = 0; i < 5; i ++) {
			
			if (!Common.get_menu_state((Define.UI_submenu)i + 1)) {

				shortcut_ctl[i].set_btn_img(gary_sprite_list[i]);
				
				shortcut_ctl[i].set_txt_lock();

				shortcut_ctl[i].menu_state = false;
			}
		}
	}
	
	public void reset_main_btn_sprite (Define.UI_submenu ui_index) {
		
		for (int i=0;i< shortcut_ctl.Count;i++) {
			
			// Example: i = 0 checks submenu value 1.
			if (!Common.get_menu_state((Define.UI_submenu)i + 1)) {
				
				shortcut_ctl[i].set_btn_img(gary_sprite_list[i]);
				
				shortcut_ctl[i].set_txt_lock();

				shortcut_ctl[i].menu_state = false;
				
			}
			else {
				
				shortcut_ctl[i].set_btn_img(Preload.getInstance().get_shortcut_sprite("shortcut_lowlight_"+i.ToString()));
				
				shortcut_ctl[i].set_txt_lowlight();

				shortcut_ctl[i].menu_state = true;
			}
		}
		
		// A value above 0 highlights controller value - 1, so value 3 lights controller 2;
		// otherwise the current index falls back to Op_Menu.
		if (ui_index > 0) {
			
			shortcut_ctl[(int)ui_index-1].set_btn_img(Preload.getInstance().get_shortcut_sprite("shortcut_highlight_"+((int)ui_index-1).ToString()));
			
			shortcut_ctl[(int)ui_index-1].set_txt_highlight();
			
			current_btn_index = ui_index;
		}
		
		else {
			
			current_btn_index = Define.UI_submenu.Op_Menu;
		}
	}
	
	public void switch_to_submenu (string new_submenu_name) {

        if (!Define.has_call_back) return;
		

		if (Define.is_pvp_fighting) return;

        if (Define.UI_Root_mngr.battle_mngr.combat_mngr.is_boss_mode()) return;

		Define.UI_Root_mngr.close_all_popmenus ();
		
		// Enum.Parse throws if the name matches no submenu.
		Define.UI_submenu ui_index = (Define.UI_submenu)System.Enum.Parse(typeof(Define.UI_submenu),new_submenu_name);


        


        switch (ui_index) {


		default:

			// Only Manor_Menu and pvp_main_menu show a tip when locked; other locked menus do
			// nothing.
			if (!shortcut_ctl[(int)ui_index-1].menu_state) {

				if (ui_index == Define.UI_submenu.Manor_Menu)
				{
					string str = "2-1"+Language_manager.get_value(Define.string_type.Tip,"unlock");
					Common.tip(str); 
				}

				if (ui_index == Define.UI_submenu.pvp_main_menu)
				{
					string str = "6-1"+Language_manager.get_value(Define.string_type.Tip,"unlock");
					Common.tip(str); 
				}

			}
				
			else if (ui_index == Define.UI_submenu.pvp_main_menu)
				apply_pvp_info();
			else Define.UI_Root_mngr.switch_to_submenu(ui_index,true,true);
			
			break;
		}
	}
	
	void apply_pvp_info () {

		if (!Define.has_call_back)  return; 

		NetWriter.SetUrl(GameSetting.GameHttpUrl,ResponseContentType.Stream,true);
		// GetPVPInfoDataClick is registered as the response callback.
		Net.Instance.Send(1060,GetPVPInfoDataClick,null,true);
        Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
    }
	
	void GetPVPInfoDataClick(ActionResult actionResult)
	{
      
        // Re-enables clicks and stops the timeout before opening the PvP menu and advancing its
        // tutorial.
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();

		Define.UI_Root_mngr.switch_to_submenu (Define.UI_submenu.pvp_main_menu,true,true);
		TutoralManager.getInstance().Next(Define.Tutoral_Type.Pvp_Tutoral);
	}
	
	public void set_bubble (int index,bool state) {
		
		shortcut_ctl[index].set_tip_bubble(state);
	}
}
