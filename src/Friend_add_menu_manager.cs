/*
 * Fills a scrolling friend panel for one of three tabs, each built by destroying the current rows
 * and instantiating a fixed number of friend_element prefab copies under grid_rect. The prefab is
 * loaded from Resources on first use and kept for later tabs. After the rows are built,
 * change_grid_size sizes and places the grid, and the application and add tabs switch their light
 * and dark tag images. Start opens the add tab.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Friend_add_menu_manager : MonoBehaviour
{

 

    public GameObject tag_appl_light;
    public GameObject tag_appl_dark;
    public GameObject tag_add_light;
    public GameObject tag_add_dark;

    public Text friends_count;


   


    /// <summary>
    /// With current_list non-empty, clicking the tab already shown does nothing.
    /// </summary>
    private Define.Friend_Menu_Type currentType;


    public GameObject top_arrow;
    public GameObject bottom_arrow;
    public RectTransform grid_rect;
    public RectTransform scroll_rect;


    /// <summary>
    /// Prefab cached after its first Resources.Load and reused by every tab.
    /// </summary>
    private GameObject friend_element;

    private List<GameObject> current_list = new List<GameObject>();

    private void Awake()
    {
    }
    // Use this for initialization
    void Start()
    {
        btn_friend_add_OnClick();
    }

   

    public void btn_friend_list_OnClick()
    {
        if (currentType == global::Define.Friend_Menu_Type.FriendListMenu && current_list.Count > 0)
            return;
        remove();
        currentType = global::Define.Friend_Menu_Type.FriendListMenu;

        // Four rows for the friend list; the application tab builds six and the add tab two.
        int _count = 4;
        for (int i = 0; i < _count; i++)
        {
            if (friend_element == null)
            {
                friend_element = Resources.Load("Prefabs/UI/friend_element") as GameObject;
            }
            GameObject tmp_friend = Instantiate(friend_element) as GameObject;
            tmp_friend.transform.parent = grid_rect;
            friend_item cs = tmp_friend.GetComponent<friend_item>();
            current_list.Add(tmp_friend);
        }

        change_grid_size(_count);
    }

    public void btn_friend_application_OnClick()
    {
        if (currentType == global::Define.Friend_Menu_Type.FriendApplicationMenu && current_list.Count > 0)
            return;
        remove();
        currentType = global::Define.Friend_Menu_Type.FriendApplicationMenu;

        int _count = 6;

        for (int i = 0; i < _count; i++)
        {
            if (friend_element == null)
            {
                friend_element = Resources.Load("Prefabs/UI/friend_element") as GameObject;
            }
            GameObject tmp_friend = Instantiate(friend_element) as GameObject;
            tmp_friend.transform.parent = grid_rect.transform;
            friend_item cs = tmp_friend.GetComponent<friend_item>();
            current_list.Add(tmp_friend);
        }

        change_grid_size(_count);
        set_appl_tag(true);
        set_add_tag(false);
    }

    public void btn_friend_add_OnClick()
    {
        if (currentType == global::Define.Friend_Menu_Type.FriendAddMenu && current_list.Count > 0)
            return;
        remove();
        currentType = global::Define.Friend_Menu_Type.FriendAddMenu;

        int _count = 2;

        for (int i = 0; i < _count; i++)
        {
            if (friend_element == null)
            {
                friend_element = Resources.Load("Prefabs/UI/friend_element") as GameObject;
            }
            GameObject tmp_friend = Instantiate(friend_element) as GameObject;
            tmp_friend.transform.parent = grid_rect.transform;
            friend_item cs = tmp_friend.GetComponent<friend_item>();
            current_list.Add(tmp_friend);
        }

        change_grid_size(_count);
        set_appl_tag(false);
        set_add_tag(true);
    }



    /// <summary>
    /// 清空
    /// </summary>
    private void remove()
    {
        // Each row object is destroyed and the list emptied, so the next tab starts from zero.
        for (int i = 0; i < current_list.Count; i++)
        {
            Destroy(current_list[i]);
        }

        current_list.Clear();
    }

    private void set_appl_tag(bool state)
    {
        // The light and dark images of a tag are always set opposite to each other.
        tag_appl_light.SetActive(state);
        tag_appl_dark.SetActive(!state);
    }

    private void set_add_tag(bool state)
    {
        tag_add_light.SetActive(state);
        tag_add_dark.SetActive(!state);
    }

    public void search_friend_popmenu()
    {
        Search_Friend_popmenu menu = Define.UI_Root_mngr.open_popmenu_and_get_manager<Search_Friend_popmenu>(Define.UI_popmenu.Search_Friend_popmenu,true);
    }

    private void change_grid_size(int count)
    {
        // At least six rows of height are kept, so fewer items don't shrink the grid.
        if (count < 6)
            count = 6;

        // Rows are 88 high with one unit between them: 6 rows give 88 * 6 + 5 = 533.
        grid_rect.sizeDelta = new Vector2(416, 88 * count + (count - 1));
        // Offsets the grid by half the height difference; with a 400-high viewport and a 533 grid,
        // y is -66.5.
        grid_rect.localPosition = new Vector3(0, (scroll_rect.rect.height - grid_rect.rect.height) / 2);
    }

    public void back_to_op_menu()
    {
        // Leaving is blocked while a request is pending.
        if (!Define.has_call_back)
            return;
        Define.UI_Root_mngr.switch_to_submenu(global::Define.UI_submenu.friends_menu, false, false);
    }

    public void scroll_rect_value_changed()
    {
        // The bottom arrow shows by default and hides once the grid's y passes half the excess
        // height, 66.5 in the example above.
        bottom_arrow.SetActive(true);
        if (grid_rect.localPosition.y < (scroll_rect.rect.height - grid_rect.rect.height) / 2)
        {
        }
        if (grid_rect.localPosition.y > (grid_rect.rect.height - scroll_rect.rect.height) / 2)
        {
            bottom_arrow.SetActive(false);
        }
     
    }
}
