/*
 * Shows the fish in stock as a scrollable grid of four-cell rows, with a detail panel and a use or
 * sell button for the selected fish. Each time the object is enabled, the init coroutine lists
 * fish with stock above zero in sort order and sizes the grid to at least four rows. It then
 * reuses or creates cells, fills the first ones with fish and selects the first. empty_list holds
 * every cell in grid order, filled or blank, while fish_list maps a fish id to its cell. use_fish
 * keeps both lists and the warehouse stock in step, replacing a used-up fish's cell with a blank
 * one at the end.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using DG.Tweening;
using UnityEngine.UI;
using System.Linq;

public class Creel_menu_manager :MonoBehaviour
{
    public GameObject grid;
    public GameObject mask;
    /// <summary>
    /// Cached in Awake; used to size the grid and to compute the scroll-arrow threshold.
    /// </summary>
    RectTransform mask_rect;
    RectTransform grid_rect;

    public GameObject left_arrow;
    public GameObject right_arrow;
    GameObject fish_element;

    public Image iconImg;
    public Text nameText;
    public Text desText;
    public GameObject ItemSelect;
    public GameObject use_btn_obj;
    public GameObject sell_btn_obj;
    public GameObject none_item_panal;
    public GameObject use_btn_mask;
    /// <summary>
    /// Set by fish_item_click; use_fish and the use and sell handlers act on this cell and its
    /// Fish_item.
    /// </summary>
    GameObject current_fish_obj;
    Fish_item current_fish_item;
    /// <summary>
    /// Maps a fish id to its grid cell, for fish with stock above zero only.
    /// </summary>
    Dictionary<int, GameObject> fish_list = new Dictionary<int, GameObject>();
    /// <summary>
    /// Every cell in grid order, filled or blank; cells persist between enables and are reused.
    /// </summary>
    List<GameObject> empty_list = new List<GameObject>();
    /// <summary>
    /// Ids of fish with stock above zero, in sort order; rebuilt by init.
    /// </summary>
    List<int> index_list = new List<int>();






    void Awake()
    {
        grid_rect = grid.GetComponent<RectTransform>();
        mask_rect = mask.GetComponent<RectTransform>();
        nameText.enabled = false;//关闭背景图片和描述分子
        iconImg.enabled = false;
        desText.enabled = false;
        use_btn_mask.SetActive(true);
        none_item_panal.SetActive(true);

        // The selection marker pulses between full size and 0.9 without end (-1 loops, yoyo every
        // 0.36 s).
        ItemSelect.transform.DOScale(0.9f, 0.36f).SetLoops(-1, LoopType.Yoyo);
    }

    void Start()
    {
    }



    IEnumerator init()
    {
        // Both lists are rebuilt from scratch, while the cells already in empty_list are kept and
        // reused.
        index_list.Clear();
        fish_list.Clear();
        //遍历所有鱼的类型
        for (int i = 1; i < Define.fishes_count; i++)
        {

            // Sort positions start at 1, and only fish with stock above zero are listed, by id.
            int fish_index = Base_Data.get_fish_index_by_sort_index(i);
            if (Game_Data.warehouse_stock.fishes[fish_index] > 0)
            {
                index_list.Add(fish_index);
            }
        }

        int fish_count = index_list.Count;
        // Rows = ceil(fish / 4), never fewer than 4. For 5 fish, (5+3)/4 = 2, so 4 rows; for 19
        // fish, 22/4 = 5 rows of 20 cells.
        int count = ((fish_count + 3) / 4 < 4) ? 4 : ((fish_count + 3) / 4);
        change_grid_size(count);//改变显示区域大小


        int index = 0;//记录索引
        bool need_size_reduce = false;
        //循环显示，不可以使用 if(Game_Data.warehouse_stock.fishes[fish_index] >0) 这样会打乱 empty_list
        for (int i = 0; i < 4 * count; i++)
        {
            // After the first 21 cells, the loop handles one cell per frame, spreading the work
            // over frames.
            if (i > 20)
            {
                yield return null;
            }
            // Adds a blank cell while there are fewer than 4*count. Once enough exist, cells left
            // over from an earlier, larger listing are trimmed after the loop.
            if (empty_list.Count < 4 * count)
            {
                add_empty_fish_inContaner();
            }
            else
            {
                need_size_reduce = true;
            }
            if (i < empty_list.Count)
            {
                // Each existing cell at this position is blanked first: Id -1, count hidden, icon
                // 0 and no click handler, so blank cells cannot be selected.
                Fish_item empty_info = empty_list[i].GetComponent<Fish_item>();
                empty_info.Id = -1;
                empty_info.countText.enabled = false;
                empty_info.img.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_FISH, 0);
                MyButton.Get(empty_list[i]).onClick = null;
                Common.setButtonEventListener(empty_list[i]);
            }

            if (i < fish_count)
            {
                // Checks the stock again, which index_list already required to be above zero.
                // index counts only filled cells and picks the cell to fill.
                if (Game_Data.warehouse_stock.fishes[index_list[i]] > 0)
                {
                    add_fish_inContaner(index_list[i], index);
                    // The first filled cell is selected, so the creel opens with its details
                    // showing.
                    if (index == 0)
                    {
                        fish_item_click(fish_list.Values.First());
                        none_item_panal.SetActive(false);
                    }
                    index++;
                }
                Common.log("鱼的ID ：" + index_list[i]);

            }
        }
        //以下是清理，不能出现的空白格子
        if (need_size_reduce)
        {
            // Walks backwards so that removals do not shift entries still to be visited; only
            // cells past 4*count are destroyed.
            for (int i = empty_list.Count - 1; i >= 0; i--)
            {
                if (i >= 4 * count)
                {
                    Destroy(empty_list[i]);
                    empty_list.Remove(empty_list[i]);
                }
            }
        }

        if (fish_list.Count != 0)
        {
            none_item_panal.SetActive(false);
        }
        else
        {
            none_item_panal.SetActive(true);
            // With nothing listed, the use button is shown under its mask and the sell button is
            // hidden.
            use_btn_obj.SetActive(true);
            sell_btn_obj.SetActive(false);
            use_btn_mask.SetActive(true);
        }
        yield return null;
    }

    public void fish_item_click(GameObject go)
    {
        current_fish_item = go.GetComponent<Fish_item>();
        current_fish_obj = go;
        use_btn_mask.SetActive(false);
        // Blank cells have no click handler, so only filled cells with a real Id reach here.
        Fish_Data data = Base_Data.fish[current_fish_item.Id];
        string n_key = Language_manager.get_value(Define.string_type.Ui, "name_" + data.name_key);
        string d_key = Language_manager.get_value(Define.string_type.Ui, "des_" + data.name_key);
        nameText.enabled = true;
        iconImg.enabled = true;
        desText.enabled = true;

        nameText.text = n_key + " x" + Game_Data.warehouse_stock.fishes[data.index];
        desText.text = d_key;
        iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_FISH, data.icon_index);//从物品图片索引里面获取图片
        ItemSelect.SetActive(true);
        // The marker becomes a child of the clicked cell and sits at its centre.
        ItemSelect.transform.SetParent(go.transform);
        ItemSelect.transform.localPosition = new Vector3(0, 0, 0);
        // Quality 1 or lower offers selling; higher quality offers use.
        if (data.quality <= 1)//这里开始判断了品质，看看是能出售，还是使用 
        {
            use_btn_obj.SetActive(false);
            sell_btn_obj.SetActive(true);
            use_btn_mask.SetActive(false);
        }
        else
        {
            use_btn_obj.SetActive(true);
            sell_btn_obj.SetActive(false);
            use_btn_mask.SetActive(false);
        }
    }

    public void scroll_rect_value_changed()
    {
        right_arrow.SetActive(true);
        // Same end-of-scroll rule as the map list. For a grid 500 tall in a mask 300 tall, the
        // arrow hides once y exceeds 100.
        if (grid_rect.localPosition.y > (grid_rect.rect.height - mask_rect.rect.height) / 2)
        {
            right_arrow.SetActive(false);
        }

    }



    public void back_to_fish_menu()
    {
        if (!Define.has_call_back)
        { return; }

        Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Fish_menu, false, false);
    }


    void change_grid_size(int count)
    {
        // Width is fixed at 400. Height is 88 per row plus 8 between rows, so 4 rows give 352 + 24
        // = 376.
        grid_rect.sizeDelta = new Vector2(400, 88 * count + 8 * (count - 1));//动态设置底图大小+行高88 + 行距8
        // With a mask 300 tall and a grid 376 tall, y = (300 - 376) / 2 = -38, and x is 12.
        grid_rect.localPosition = new Vector2(12, (mask_rect.rect.height - grid_rect.rect.height) / 2);
    }


    void OnEnable()
    {
        // Runs init on every enable, so the grid reflects stock changed elsewhere.
        StartCoroutine(init());
    }

    public void use_fish(int use_count)//用掉数量item，和图片重置得删
    {
        // The cell count, its label and the warehouse stock are each reduced by use_count.
        current_fish_item.count = current_fish_item.count - use_count;
        current_fish_item.countText.text = current_fish_item.count.ToString();
        Game_Data.warehouse_stock.fishes[current_fish_item.Id] -= use_count;
        Fish_Data data = Base_Data.fish[current_fish_item.Id];
        string n_key = Language_manager.get_value(Define.string_type.Ui, "name_" + data.name_key);
        nameText.text = n_key + " x" + Game_Data.warehouse_stock.fishes[current_fish_item.Id];

        if (Game_Data.warehouse_stock.fishes[current_fish_item.Id] <= 0)
        {
            fish_list.Remove(current_fish_item.Id);

            // The marker leaves the cell before the cell is destroyed, since destroying a
            // GameObject also destroys its children.
            ItemSelect.transform.parent = mask.transform;
            ItemSelect.SetActive(false);

            empty_list.Remove(current_fish_obj);
            // Destroy takes effect at the end of the frame, so SetActive(false) hides the cell at
            // once.
            Destroy(current_fish_obj);
            current_fish_obj.SetActive(false);



            // A new blank cell goes at the end to keep the cell count, so later cells move up one
            // place.
            add_empty_fish_inContaner();
            nameText.enabled = false;//关闭背景图片和描述分子
            iconImg.enabled = false;
            desText.enabled = false;

            // Selects the first fish fish_list yields, or shows the empty panel when none are
            // left.
            if (fish_list.Count != 0)
            {
                fish_item_click(fish_list.Values.First());
            }
            else
            {
                none_item_panal.SetActive(true);
                use_btn_mask.SetActive(true);
            }
        }
    }


    void add_empty_fish_inContaner()
    {
        if (fish_element == null)
        {
            fish_element = Resources.Load("Prefabs/UI/fish_element") as GameObject;
        }
        GameObject element_obj = GameObject.Instantiate(fish_element);
        // Appended as the grid's last child.
        element_obj.transform.parent = grid.transform;
        Fish_item element_info = element_obj.GetComponent<Fish_item>();
        element_info.Id = -1;
        element_info.countText.enabled = false;

        empty_list.Add(element_obj);
    }

    public void add_fish_inContaner(int fish_id, int index)
    {
        GameObject element_obj = null;
        if (empty_list.Count != 0)
        {
            // Reuses the existing cell at index; callers must first create at least index + 1
            // cells, as init does.
            element_obj = empty_list[index];
        }
        element_obj.transform.SetParent(grid.transform);
        Fish_item element_info = element_obj.GetComponent<Fish_item>();
        element_info.Id = fish_id;
        element_info.count = Game_Data.warehouse_stock.fishes[fish_id];
        element_info.countText.text = element_info.count.ToString();
        element_info.countText.enabled = true;
        Fish_Data data = Base_Data.fish[fish_id];
        element_info.img.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_FISH, data.icon_index);
        MyButton.Get(element_obj).onClick = fish_item_click;
        Common.setButtonEventListener(element_obj);
        // Dictionary.Add throws on a duplicate id, which is why init clears fish_list first.
        fish_list.Add(fish_id, element_obj);
    }

    public void Fish_Use_OnClick()
    {
        Select_heroe_menu_manager select_hero_menu_manager = Define.UI_Root_mngr.open_popmenu_and_get_manager<Select_heroe_menu_manager>(Define.UI_popmenu.Select_hero_Popmenu, true);
        Fish_Data data = Base_Data.fish[current_fish_item.Id];
        Sprite icon = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_FISH, data.icon_index);
        // The hero picker may use up to the whole stock of this fish.
        int use_max_count = Game_Data.warehouse_stock.fishes[data.index];
        select_hero_menu_manager.init(current_fish_item.Id, icon, use_max_count);
    }
    public void Rubbish_Sell_OnClick()
    {
        Warehouse_item_popmenu WIMM = Define.UI_Root_mngr.open_popmenu_and_get_manager<Warehouse_item_popmenu>(Define.UI_popmenu.Warehouse_Item_Popmenu, true);
        // Passes true as the third argument, where the battle bag passes false.
        WIMM.init(Define.Item_class.Fishes, current_fish_item.Id, true);
    }

    void refresh_elemets()
    {

        for (int i = 0; i < empty_list.Count; i++)
        {
            GameObject element = empty_list[i];

            Fish_item element_info = element.GetComponent<Fish_item>();

            if (i < fish_list.Count)
            {
                GameObject fish_element = fish_list[i];
                Fish_item fish_info = fish_element.GetComponent<Fish_item>();

                element_info.Id = fish_info.Id;
                element_info.count = Game_Data.warehouse_stock.fishes[element_info.Id];
                element_info.countText.text = element_info.count.ToString();
                element_info.countText.enabled = true;
                element_info.img.sprite = fish_info.img.sprite;
            }
            else
            {
                // Cells beyond the number of listed fish get the same blank state that init gives
                // them.
                element_info.Id = -1;
                element_info.countText.enabled = false;
                element_info.img.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_FISH, 0);
            }
        }

    }



}
