/*
 * Shows the gods that are not yet in Game_Data.current_gods as buttons in a horizontally scrolling
 * grid, and passes the chosen god to the change-god popup. init rebuilds the grid and selects the
 * first listed god. god_item_click updates the description, the highlight and change_god_id, while
 * the arrows and the close-on-outside-tap logic follow the grid position and input each frame.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class gods_pop_menu_manger : MonoBehaviour
{
    public RectTransform bgRect;
    public GameObject grid;
    public GameObject mask;
    private RectTransform mask_rect;
    private RectTransform grid_rect;
    public GameObject left_arrow;
    public GameObject right_arrow;
    public Text infoText;

    public List<Sprite> god_iconList;
    /// <summary>
    /// select_god_id is the god passed to init, and change_god_id is the god last clicked in the
    /// grid; both are handed to Change_god_popmenu.
    /// </summary>
    private int select_god_id;
    private int change_god_id;
    private int god_count;

    private GridLayoutGroup grid_layout;
    private List<GameObject> godList = new List<GameObject>();
    private GameObject god_pop_element;

    void Awake()
    {
        grid_rect = grid.GetComponent<RectTransform>();
        mask_rect = mask.GetComponent<RectTransform>();
        grid_layout = grid.GetComponent<GridLayoutGroup>();
    }

    /// <summary>
    /// Does nothing while Define.has_call_back is false, which code such as apply_delet_friend sets
    /// while a network request is outstanding.
    /// </summary>
    public void close_pop_menu()
    {
        if (!Define.has_call_back)
        {
            return;
        }
        Define.UI_Root_mngr.close_popmenu();
    }

    public void change_god_menu()
    {
        this.close_pop_menu();
        Change_god_popmenu mngr = Define.UI_Root_mngr.open_popmenu_and_get_manager<Change_god_popmenu>(Define.UI_popmenu.Change_God_Popmenu, true);
        mngr.init(select_god_id, change_god_id);
    }

    /// <summary>
    /// Shows both arrows, then hides one once the grid moves beyond ±(grid width − mask width) / 2.
    /// For example, a 1000-wide grid in a 600-wide mask has bounds of −200 and 200.
    /// </summary>
    public void scroll_rect_value_changed()
    {
        left_arrow.SetActive(true);
        right_arrow.SetActive(true);
        if (grid_rect.localPosition.x < (mask_rect.rect.width - grid_rect.rect.width) / 2.0f)
        {
            left_arrow.SetActive(false);
        }
        if (grid_rect.localPosition.x > (grid_rect.rect.width - mask_rect.rect.width) / 2.0f)
        {
            right_arrow.SetActive(false);
        }
    }

    public void god_item_click(GameObject go)
    {
        god_pop_item mngr = go.GetComponent<god_pop_item>();

        string god_info_key = string.Format("god_info_{0:D}", mngr.getId());
        infoText.text = Language_manager.get_value(Define.string_type.Ui, god_info_key);
        change_god_id = mngr.getId();

        // The clicked item is highlighted through its own component and every other item is
        // dimmed, so exactly one item stays lit.
        for (int i = 0; i < godList.Count; i++)
        {
            god_pop_item item_mngr = godList[i].GetComponent<god_pop_item>();
            if (item_mngr.getId() == mngr.getId())
            {
                mngr.set_mask_or_light(true);
            }
            else
            {
                item_mngr.set_mask_or_light(false);
            }
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            // The mouse position is converted to world space and tested against the background
            // rectangle; a press outside that rectangle closes the popup.
            Vector2 touch_pos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
            if (Common.touch_out_pop_menu_bg(touch_pos, bgRect.position, bgRect.sizeDelta.x, bgRect.sizeDelta.y))
            {
                this.close_pop_menu();
            }
        }
    }

    private void change_grid_size(int count)
    {
        // The width is count × (cell width + spacing) with a fixed height of 368. For example, 5
        // cells of width 160 with spacing 20 give 900. The grid is then shifted by (900 − mask
        // width) / 2.
        grid_rect.sizeDelta = new Vector2(grid_layout.cellSize.x * count + count * grid_layout.spacing.x, 368);
        grid_rect.localPosition = new Vector3((grid_rect.rect.width - mask_rect.rect.width) / 2.0f, 0);
    }

    public void init(int selectId)
    {
        select_god_id = selectId;

        // Destroy takes effect at the end of the frame, so clearing the list is what stops the old
        // items from being reused here.
        if (godList.Count != 0)
        {
            for (int i = 0; i < godList.Count; i++)
            {
                Destroy(godList[i]);
            }
        }

        godList.Clear();
        god_count = 0;

        for (int i = 0; i < Game_Data.gods.Count; i++)
        {
            // Game_Data.gods is read with keys 1 to Count, so its keys must be consecutive and
            // start at 1.
            God data = Game_Data.gods[i + 1];

            bool isSelect = false;
            //检查已上阵的神明
            for (int j = 0; j < Game_Data.current_gods.Count; j++)
            {
                int tempId = Game_Data.current_gods[j];
                if (tempId == data.type)
                {
                    isSelect = true;
                    break;
                }
            }

            if (isSelect)
            {
                continue;
            }

            if (god_pop_element == null)
            {
                god_pop_element = Resources.Load("Prefabs/UI/god_pop_element") as GameObject;
            }

            GameObject go = GameObject.Instantiate(god_pop_element) as GameObject;
            go.transform.parent = grid.transform;
            godList.Add(go);
            god_pop_item mngr = go.GetComponent<god_pop_item>();

            // god_iconList is indexed by type − 1, so god types are expected to start at 1 and
            // match the icon order.
            mngr.init(data.type, god_iconList[data.type - 1], i);


            string name_key = string.Format("god_name_{0:D}", data.type);
            Button btn = go.GetComponent<Button>();
            // go is declared inside the loop, so each listener captures its own element.
            btn.onClick.AddListener(delegate ()
            {
                this.god_item_click(go);
            });
            god_count++;

            // Auto-selects the first god added, which sets the description text and change_god_id
            // before any click.
            if (god_count == 1)
            {
                this.god_item_click(go);
            }
        }
        // If every god is already in current_gods, the grid gets zero width.
        change_grid_size(god_count);
    }
}
