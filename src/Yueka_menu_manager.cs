/*
 * Returns from this menu to the op menu on back.
 */
using UnityEngine;

public class Yueka_menu_manager : MonoBehaviour {
    public void back()
    {
        Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Op_Menu, false, false);
    }
}
