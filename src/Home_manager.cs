/*
 * Home screen root: it builds the map background and sets the carrot icons on Awake, updates the
 * background each frame, and passes UI switches and age resets on to the background and character
 * managers.
 */
using UnityEngine;
using UnityEngine.UI;

public class Home_manager : MonoBehaviour
{
    public GameObject home_camera;
    public GraphicRaycaster home_raycaster;
    public ScrollRect scroll_controller;

    public RectTransform scorll_rect;
    
    public Home_BG_manager bg_mngr;
    public Home_Character_manager char_mngr;

    void Awake() {
        bg_mngr.init_home_map_bg();
        char_mngr.refresh_all_carrots();
    }

    void Update() {
        bg_mngr.update_module();
    }

    public GameObject camera {
        set {
            home_camera = value;
        }
        get {
            return home_camera;
        }
    }

    public void switch_to_ui(Define.UI_submenu ui_index) {
        bg_mngr.switch_to_home_bg(ui_index);
    }

    /// <summary>
    /// Rebuilds the background and clears the walkers, so new ones use the current age's prefabs.
    /// </summary>
    public void reset_home_age() {
        bg_mngr.init_home_map_bg();
        char_mngr.clean_all_walkers();
    }
}
