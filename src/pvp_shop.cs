/*
 * Screen whose only action returns to the PVP main submenu; Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class pvp_shop : MonoBehaviour
{

    void Start()
    {

    }


    void Update()
    {

    }


    public void back() {
        Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.pvp_main_menu, false, false);
    }
}
