/*
 * A background click closes the top popup only while the shared static can_bg_close is true.
 */
using UnityEngine;

public class Popmenu_bg_trigger : MonoBehaviour { 

    public static bool can_bg_close = false;

    public void onclick()
    {
        if (can_bg_close)
        {
            Define.UI_Root_mngr.close_popmenu();
        }
    }

}
