/*
 * Returns from the coin shop panel to the main shop submenu.
 */
using UnityEngine;

public class ShopJinbi_menu_manager : MonoBehaviour 
{
	public void back()
	{
		Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Shop_menu, false, false);
	}
}
