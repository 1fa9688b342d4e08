/*
 * On destroy, plays se_name, passing 0.2, but only if the UI root and home camera exist and the
 * camera is inactive.
 */
using UnityEngine;

public class Missile_SE : MonoBehaviour {

    public string se_name;

    void OnDestroy()
    {
        if (Define.UI_Root_mngr == null)
            return;

        if (Define.UI_Root_mngr.home_mngr.camera == null)
            return;

        if (!Define.UI_Root_mngr.home_mngr.camera.activeSelf)
            Audio_manager.Ins().play_se(se_name, 0.2f);
    }
}
