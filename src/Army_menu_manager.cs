/*
 * Drives the army menu. Awake renames each listed button army_btnN and wires every button to one
 * click handler, which parses N back out of the name to open the gallery popup, the hero formation
 * menu, the hero list, or the gods or totem submenu. Locked gods and totem entries show a text tip
 * instead of opening. OnEnable advances the battle tutorial, resets the grid scroll, and shows the
 * red-dot tips only for features that are both unlocked and pending.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;


public class Army_menu_manager : MonoBehaviour {


	public RectTransform grid_rect;
	public RectTransform mask_rect;

	public GameObject bottom_arrow;

	public List<GameObject> btn_list = new List<GameObject>();

    public GameObject god_tip,totem_tip;

	void Awake () {
		for (int i = 0; i < btn_list.Count; i ++) {
			GameObject go = btn_list[i];
            MyButton.Get(go).onClick = btn_Onclick;
			Common.setButtonEventListener (go);
			go.name = "army_btn"+i;
		}  
	}
	
	void OnEnable () {
        
        TutoralManager.getInstance().Next(Define.Tutoral_Type.StartBattleTutoral);

		// For a 400-high mask and a 1000-high grid this gives y = -300, which lines up the top
		// edges when both pivots are centred.
		grid_rect.localPosition = new Vector3(0,(mask_rect.rect.height - grid_rect.rect.height)/2.0f);

        god_tip.SetActive( Red_Dot.can_godness_upgrade && Common.get_menu_state(Define.UI_submenu.Gods_Menu));
        totem_tip.SetActive(Red_Dot.has_new_totem && Common.get_menu_state(Define.UI_submenu.Totem_Hecheng_menu));
	}
	
	public void btn_Onclick (GameObject go)
	{
		string goName = go.name;
		// The index comes from the name set in Awake, so renaming a button makes int.Parse throw.
		int index = int.Parse (goName.Replace ("army_btn", ""));
		switch (index)
		{
		case 0:

			Gallery_menu_manager g_mngr = Define.UI_Root_mngr.open_popmenu_and_get_manager<Gallery_menu_manager> (Define.UI_popmenu.Tujian_popmenu,false);

            g_mngr.pop_out();

			break;
			
		case 1:

            Game_Data.copy_to_formation_plan_list(false);

            Heros_Format_Menu format_mngr = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Heros_Format_Menu> (Define.UI_submenu.Heroes_format_menu,false,true);

            format_mngr.init(false);

            format_mngr.set_toMenuType(Define.UI_submenu.Army_Menu);

            TutoralManager.getInstance().Next(Define.Tutoral_Type.StartBattleTutoral);


            break;


		case 2:

            Heroes_menu_manager tmp_h_mngr = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Heroes_menu_manager> (Define.UI_submenu.Heroes_Menu,false,false);
            tmp_h_mngr.set_toMenuType(Define.UI_submenu.Hero_Information_Menu);
            

			break;

            case 3:

                if (Common.get_menu_state(Define.UI_submenu.Gods_Menu))
                {

                    Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Gods_Menu, false, false);
                }
                else
                {
                    // Prepends a fixed label to the localized unlock text.
                    string str = "4-5"+Language_manager.get_value(Define.string_type.Tip,"unlock"); 
                    tip(str); 
                }

                break;

            case 4:

                if (Common.get_menu_state(Define.UI_submenu.Totem_Hecheng_menu))
                {

                    Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Totem_Hecheng_menu, false, false);
                }
                else
                {
                    string str = "4-1"+Language_manager.get_value(Define.string_type.Tip,"unlock"); 
                    tip(str); 
                }

                break;
	 }
	}

    private void tip(string s )
    {
        // Spawns a new tip prefab on each call and passes 2.0 to its init along with the text.
        GameObject tip = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/UI/Tips/TextTip");
        Text_tip t = tip.GetComponent<Text_tip>();
		string tip_str = s;
        t.init(tip_str, 2.0f);
    }

	public void scroll_rect_value_changed () {

		bottom_arrow.SetActive(true);
		
		// The arrow hides once y passes (grid height - mask height)/2, which is 300 for heights
		// 1000 and 400.
		if (grid_rect.localPosition.y > (grid_rect.rect.height - mask_rect.rect.height)/2) {
			
			bottom_arrow.SetActive(false);
			
		}
	}

}
