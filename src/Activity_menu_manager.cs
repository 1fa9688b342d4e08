/*
 * Provides a back action that switches the UI root to the Op_Menu submenu.
 */
using UnityEngine;

public class Activity_menu_manager : MonoBehaviour {

	public Activity_menu_manager () {}

	public void back () {
		Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Op_Menu,false,false);
	}
}
