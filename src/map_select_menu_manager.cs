/*
 * Builds a vertical list of map areas each time the menu is enabled, sized to the number of areas.
 * It creates one map_element per area on the first pass and reuses it afterwards. Each entry is
 * marked current, unlocked or locked from the unlock progress of the current difficulty. Only
 * unlocked entries other than the current one get a click handler. Picking one stores it as the
 * current map, returns to the Risk menu and asks the battle manager to switch maps.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class map_select_menu_manager : MonoBehaviour
{
    public GameObject mask;
    public GameObject elastic_container_obj;
    public GameObject top_arrow;
    public GameObject bottom_arrow;
    public List<Sprite> map_icon_list = new List<Sprite>();
    public List<Sprite> map_icon_hui_list = new List<Sprite>();
    public UnityEngine.UI.GridLayoutGroup grid_layout;
    public UnityEngine.UI.Text currentMapText;
    private RectTransform grid_rect;
    private RectTransform mask_rect2;
    private bool ClickState = false;
    private float time = 0;
    private int current_select_mapId = 1;
    private bool DoubleClickState = false;
    private float double_time = 0;
    private float Click_Count = 0;

    /// <summary>
    /// Keyed by map index from 1 upward, in insertion order, which set_current_map_pos_center
    /// relies on by reading keys 1..Count.
    /// </summary>
    private Dictionary<int, GameObject> MapObjList = new Dictionary<int,GameObject>();

    private Color highlight_color = new Color(255 / 255.0f, 200 / 255.0f, 0 / 255.0f, 1);
    private Color lowlight_color = new Color(255 / 255.0f, 255 / 255.0f, 200 / 255.0f, 1);

    private void Awake() {
        grid_rect = elastic_container_obj.GetComponent<RectTransform>();
        mask_rect2 = mask.GetComponent<RectTransform>();
        bottom_arrow.SetActive(false);
    }

    private void init() {
        int count = Base_Data.map_area.Count;
        // Index 0 of map_area is skipped by the loop below, so the list holds one row fewer than
        // map_area.
        change_grid_size(count - 1);
		int maplevelTemp=Game_Data.current_map_area.difficulty-1;
        // Converts level progress into a level count and caps it by the unlocked level. For
        // example, MaxMapLevel 2 and MaxMinLevel 3 give 10 + 3 - 5 + 1 = 9, and CurrentUnlockLevel
        // 12 leaves 9.
        int unlock_map_count = Mathf.Min(Game_Data.MaxMapLevel[maplevelTemp]*5 + Game_Data.MaxMinLevel[maplevelTemp]-5+1, Game_Data.CurrentUnlockLevel[maplevelTemp]);
        // Five levels per map, rounded up: 9 levels give (9 + 4) / 5 = 2 unlocked maps.
        unlock_map_count = (unlock_map_count + 4) / 5;

        for (int i = 1; i < count; i++) {
            // The terrain value picks the icon and is 1-based, so map_icon_list is indexed with
            // terrain - 1.
            int map_icon_index = (Base_Data.map_area[i][1][1].terrain);
            if (MapObjList.ContainsKey(i)) {
                GameObject new_area_obj = MapObjList[i];
                map_item mi = new_area_obj.GetComponent<map_item>();

                string key = string.Format("map_{0:D}_name", i);
                mi.map_name.text = Language_manager.get_value(Define.string_type.Ui, key);
                mi.map_icon.sprite = map_icon_list[map_icon_index - 1];
				// The handler is cleared before the state is set, so a reused entry that became
				// current or locked loses its old click action.
				MyButton.Get(new_area_obj).onClick = null;
                if (i <= unlock_map_count) {
                    if (i == Game_Data.current_map_area.main_index) {
                        // Scrolls the list so the current map is in view, then highlights its
                        // name.
                        set_current_map_pos_center(i);
                        mi.select.SetActive(true);
                        mi.locked.SetActive(false);
                        mi.map_name.color = highlight_color;
                    }
                    else 
                    {
                        mi.select.SetActive(false);
                        mi.locked.SetActive(false);
                        MyButton.Get(new_area_obj).onClick = map_select_click;
						Common.setButtonEventListener(new_area_obj);
                        mi.map_name.color = lowlight_color;
                    }
                }
                else {
                    mi.select.SetActive(false);
                    mi.locked.SetActive(true);
                }
            }
            else
            {
                // First enable only: the prefab is instantiated under the scroll container.
                GameObject new_area_obj = GameObject.Instantiate(Resources.Load("Prefabs/UI/map_element") as GameObject);
                new_area_obj.transform.SetParent(elastic_container_obj.transform);
                map_item mi = new_area_obj.GetComponent<map_item>();

                string key = string.Format("map_{0:D}_name", i);
                mi.map_name.text = Language_manager.get_value(Define.string_type.Ui, key);
                mi.map_icon.sprite = map_icon_list[map_icon_index - 1];
				// map_id is set only at creation; reused entries keep it, and map_select_click
				// reads it.
				mi.map_id = i;

                MapObjList.Add(i, new_area_obj);
				MyButton.Get(new_area_obj).onClick=null;
                if (i <= unlock_map_count) {
                    if (i == Game_Data.current_map_area.main_index) {
                        set_current_map_pos_center(i);
                        mi.select.SetActive(true);
                        mi.locked.SetActive(false);
                        mi.map_name.color = highlight_color;
                    }
                    else {
                        mi.select.SetActive(false);
                        mi.locked.SetActive(false);
                        MyButton.Get(new_area_obj).onClick = map_select_click;
						Common.setButtonEventListener(new_area_obj);
                        mi.map_name.color = lowlight_color;
                    }
                }
                else {
                    mi.select.SetActive(false);
                    mi.locked.SetActive(true);
                }
            }
        }

        string key11 = string.Format("map_{0:D}_name", Game_Data.current_map_area.main_index);
        currentMapText.text = Language_manager.get_value(Define.string_type.Ui, key11);
    }

    /// <summary>
    /// Stores the picked map as the current one and refreshes the label. It then leaves through
    /// back_to_op_menu, which does nothing while a network reply is pending, and still calls
    /// switch_map.
    /// </summary>
    public void map_select_click(GameObject go) {
        map_item tempItem = (map_item)go.GetComponent(typeof(map_item));
        current_select_mapId = tempItem.map_id;
        Game_Data.current_map_area.main_index = current_select_mapId;
        string key = string.Format("map_{0:D}_name", Game_Data.current_map_area.main_index);
        currentMapText.text = Language_manager.get_value(Define.string_type.Ui, key);
        back_to_op_menu();
        Define.UI_Root_mngr.battle_mngr.switch_map(true);
    }
    public void back_to_op_menu() {
        if (!Define.has_call_back) { return; }
			// Switches to the Risk menu and refreshes its small map view.
			RiskMenu _menu =Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<RiskMenu>(Define.UI_submenu.Risk_Menu,true,false);
        _menu.set_small_map_info();
    }

    public void select_btn_click() {
        back_to_op_menu();
    }

    public void scroll_rect_value_changed() {
		bottom_arrow.SetActive(true);
		// Shows the arrow, then hides it again while the list sits above its starting offset, the
		// one change_grid_size sets.
		if (grid_rect.localPosition.y < (mask_rect2.rect.height-grid_rect.rect.height) / 2) {
			
		}
		
		if (grid_rect.localPosition.y > (mask_rect2.rect.height-grid_rect.rect.height) / 2) {
			bottom_arrow.SetActive(false);
		}
    }

    void OnEnable() {
        ClickState = false;
        double_time = 0;
        Click_Count = 0;
        init();
    }

    /// <summary>
    /// Sizes the container for at least seven rows, at a fixed width. For example, a 100 cell, 10
    /// spacing and 9 rows give a height of 990. It then sets y to half the gap between mask and
    /// container, so a 700 mask gives -145.
    /// </summary>
    private void change_grid_size(int count) {
        if (count < 7) {
            count = 7;
        }
        grid_rect.sizeDelta = new Vector2
        (
            416, grid_layout.cellSize.y * count + count * grid_layout.spacing.y
        );
        
        grid_rect.localPosition = new Vector3
        (
            grid_rect.localPosition.x, (mask_rect2.rect.height-grid_rect.rect.height) / 2,0
        );
    }

    /// <summary>
    /// Finds the entry whose map_id matches index and reads its local position.
    /// </summary>
    private void set_current_map_pos_center(int index) {
        Vector2 current_pos = Vector2.zero;
        for (int i = 0; i < MapObjList.Count; i++) {
            GameObject area_obj = MapObjList[i+1];
            map_item mi = area_obj.GetComponent<map_item>();
            if (index == mi.map_id) {
                current_pos = area_obj.transform.localPosition;
                break;
            }
        }

        // Entries at or above y = -498 are treated as visible and need no scroll.
        if (current_pos.y >= -498) { return; }
        // An entry at y -700 gives a move of 202, so the container slides up by that amount over
        // 0.2 seconds.
        float moveLen = Mathf.Abs(-current_pos.y + -498);
        elastic_container_obj.transform.DOLocalMoveY(elastic_container_obj.transform.localPosition.y+ moveLen, 0.2f, false);
    }
}
