/*
 * Opens the given submenu through the UI root manager, passing false for both flags.
 */
using UnityEngine;
using DG.Tweening;

public class Building_Button : MonoBehaviour {

    public void button_press(Define.UI_submenu menu_index)
    {
        Define.UI_Root_mngr.switch_to_submenu(menu_index, false, false);
    }
}
