/*
 * Runs the bag screen. It lists the player's warehouse stock for one of three categories
 * (materials, usable items, totems), shows the chosen entry's name, icon, description and count,
 * and sends use requests to the server. Opening the screen or switching a tab rebuilds index_list
 * from Game_Data stock, sizes the shared scroll grid and starts fill_grid, which binds pooled
 * buttons to those indexes over several frames. A click on a button goes through btn_click, which
 * stores current_item_index for use_btn_click and use_item to read. Each network request sent here
 * clears Define.has_call_back and starts the timeout timer; its callback adjusts local stock, sets
 * the flag back, stops the timer and calls reset to redraw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BagMenu : MonoBehaviour {
    public GameObject Scroll_List;

    public Image item_iconImg;
    public Text item_nameText;
    public Text item_desText;
    public GameObject ItemSelect;
    public GameObject NoneItemObj;
    public GameObject UseBtnMaskObj;
    public Text UseBtnText;
    public Text BagCountText;

    /// <summary>
    /// Tab highlight objects, indexed by tab id; top_togo_btn_click reads entries 0 and 1 of both
    /// lists, so each list needs at least two entries.
    /// </summary>
    public List<GameObject> top_togo_light_list = new List<GameObject>();
    public List<GameObject> top_togo_dark_list = new List<GameObject>();

    Scroll_List_controller scroll_ctl;
    RectTransform grid_root_rect;
    int element_count;
    //一画面
    int element_in_one_page;
    //ボタン格納Lst
    Scroll_list_element_container element_container;

    /// <summary>
    /// Stock indexes for the current tab, in display order; each get_*_count method clears and
    /// refills it, and fill_grid binds grid slot i to index_list[i].
    /// </summary>
    List<int> index_list = new List<int>();
    /// <summary>
    /// Starts on Materials, but reset switches to Use_Items when Red_Dot.has_new_item is set, so
    /// the tab with new stock opens first.
    /// </summary>
    Define.Item_class current_item_class = Define.Item_class.Materials;
    /// <summary>
    /// Index of the last entry picked in btn_click; use_btn_click, use_item and every network
    /// callback read it, so it must still name the used item when the reply arrives.
    /// </summary>
    int current_item_index = 0;

    /// <summary>
    /// Prefab cached on first need by fill_grid, so Resources.Load runs only once per instance.
    /// </summary>
    GameObject item_element;
    /// <summary>
    /// Handle to the running fill coroutine, kept so a new fill can stop an unfinished one before
    /// it starts.
    /// </summary>
    IEnumerator _fill;


    /// <summary>
    /// 选中框循环缩放动画。
    /// </summary>
    void Awake()
    {
        // Starts an endless yoyo scale to 0.9 over 0.36 seconds, so the selection frame pulses
        // wherever btn_click later parents it.
        ItemSelect.transform.DOScale(0.9f, 0.36f).SetLoops(-1, LoopType.Yoyo);
    }
    /// <summary>
    /// 道具道具tage切换
    /// </summary>
    /// <param name="id"></param>
    void top_togo_btn_click(int id)
    {
        // Lights tab id and darkens the other of the two tabs; the Totems branch never calls this,
        // so the highlight stays on whichever tab was last set.
        for(int i=0;i<2;i++)
        {
            if (i == id)
            {
                top_togo_light_list[i].SetActive(true);
                top_togo_dark_list[i].SetActive(false);
            }
            else
            {
                top_togo_light_list[i].SetActive(false);
                top_togo_dark_list[i].SetActive(true);
            }
        }
    }
    void OnEnable()
    {
        reset();
    }
    public void reset()
    {
        // Runs on every OnEnable and after each item-use callback, so it rebuilds from current
        // Game_Data each time.
        if(Red_Dot.has_new_item)
        {
            current_item_class = Define.Item_class.Use_Items;
        }
        Red_Dot.has_new_item = false;
        // The grid object and its element pool are shared through Define, so each reset re-parents
        // the grid under this scroll list and sets its width to 367 with zero height before the
        // scroll controller sizes it.
        Define.item_element_list.SetActive(true);
        Define.item_element_list.transform.SetParent(Scroll_List.transform);
        Define.item_element_list.GetComponent<RectTransform>().sizeDelta = Common.set_v2(367, 0);
        element_container = Define.item_element_container;

        scroll_ctl = Scroll_List.GetComponent<Scroll_List_controller>();
        grid_root_rect = Define.item_element_list.GetComponent<RectTransform>();

        // Hidden until btn_click picks a non-blank, unlocked element.
        ItemSelect.SetActive(false);
        reset_scroll_list_and_btn();
    }

    /// <summary>
    /// 决定精灵数，调整精灵位置（靠点击调整）
    /// </summary>
    void reset_scroll_list_and_btn()
    {

        // Each branch fills index_list through its count method, inits the scroll controller with
        // that count, shows the count, and clears the detail panel; on an empty tab the use button
        // is masked and the empty-bag notice shown. Materials labels the button with the sale
        // string, Use_Items with the use string, and Totems leaves the label as it was.
        switch (current_item_class)
        {
            case Define.Item_class.Materials:
                int material_count = get_material_count();
                scroll_ctl.init(material_count, Define.item_element_list, true);
                BagCountText.text = material_count.ToString();
                top_togo_btn_click(0);

                if (material_count == 0)
                {
                    NoneItemObj.SetActive(true);
                    ItemSelect.SetActive(false);
                    UseBtnMaskObj.SetActive(true);
                }
                else
                {
                    NoneItemObj.SetActive(false);
                }
                item_nameText.enabled = false;
                item_iconImg.enabled = false;
                item_desText.enabled = false;
                UseBtnText.text = Language_manager.get_value(Define.string_type.Tip, "sale");
                break;
            case Define.Item_class.Use_Items:
                int item_count = get_item_count();

                if (item_count == 0)
                {
                    NoneItemObj.SetActive(true);
                    ItemSelect.SetActive(false);
                    UseBtnMaskObj.SetActive(true);
                }
                else
                {
                    NoneItemObj.SetActive(false);
                }
                scroll_ctl.init(item_count, Define.item_element_list, true);
                BagCountText.text = item_count.ToString();
                top_togo_btn_click(1);

                item_nameText.enabled = false;
                item_iconImg.enabled = false;
                item_desText.enabled = false;
                UseBtnText.text = Language_manager.get_value(Define.string_type.Tip, "use");
                break;
            case Define.Item_class.Totems:
                int totem_count = get_totem_count();

                if (totem_count == 0)
                {
                    NoneItemObj.SetActive(true);
                    ItemSelect.SetActive(false);
                    UseBtnMaskObj.SetActive(true);
                }
                else
                {
                    NoneItemObj.SetActive(false);
                }
                scroll_ctl.init(totem_count, Define.item_element_list, true);
                BagCountText.text = totem_count.ToString();

                item_nameText.enabled = false;
                item_iconImg.enabled = false;
                item_desText.enabled = false;
                break;
            default:
                break;
        }

        // Grid rows hold four elements, so the row count rounds up: 9 elements give (9 + 3) / 4 =
        // 3 rows, and 8 give 11 / 4 = 2.
        element_count = scroll_ctl.get_element_count();
        scroll_ctl.change_grid_size(((element_count + 3) / 4), true);
        element_in_one_page = scroll_ctl.get_element_in_one_page();

        // Stopping the previous fill keeps two coroutines from writing into the same pooled
        // elements after a quick tab switch.
        if (_fill != null)
            StopCoroutine(_fill);
        _fill = fill_grid();

        //1フレームごとに操作を行う
        StartCoroutine(_fill);

        //を初期状態がオンになります
        if (element_container.element_list.Count != 0)
        {
            btn_click(element_container.element_list.First());
        }
    }

    /// <summary>
    /// 获取所有道具数量。
    /// </summary>
    /// <returns></returns>
    int get_item_count()
    {
        // Walks every item slot in sort order and keeps the indexes whose warehouse entry exists
        // and is above zero; items is keyed, so ContainsKey guards indexes that were never
        // stocked.
        index_list.Clear();
        for (int i = 0; i < Base_Data.item.Count; i++)
        {
            int index = Base_Data.get_item_index_by_sort_index(i);
            if (Game_Data.warehouse_stock.items.ContainsKey(index)
                && Game_Data.warehouse_stock.items[index] > 0)
            {
                index_list.Add(index);
            }
        }

        // The result equals index_list.Count, so the count and the list never differ.
        return index_list.Count;
    }

    /// <summary>
    /// 获取材料库存数目。
    /// </summary>
    /// <returns></returns>
    int get_material_count()
    {
        // Sort positions start at 1, so position 0 is never listed; materials is indexed directly
        // with no key check.
        index_list.Clear();
        for (int i = 1; i < Define.material_count; i++)
        {
            int index = Base_Data.get_material_index_by_sort_index(i);

            if (Game_Data.warehouse_stock.materials[index] > 0)
            {
                index_list.Add(index);
            }
        }

        return index_list.Count;
    }

    /// <summary>
    /// 获取当前拥有的图腾数量。
    /// </summary>
    /// <returns></returns>
    int get_totem_count()
    {
        // Lists totems level by level and, within a level, class by class, so all level-1 totems
        // come before any level-2 one.
        index_list.Clear();
        for (int level = 1; level <= Define.Max_totem_level; level++)
        {
            for (int class_i = 1; class_i <= Define.totem_class_count; class_i++)
            {
                int index = Base_Data.get_totem_index_by_class_and_level(class_i, level);

                if (Game_Data.warehouse_stock.totems[index] > 0)
                {
                    index_list.Add(index);
                }
            }
        }

        return index_list.Count;
    }

    /// <summary>
    /// Binds grid slot i to index_list[i] for i below element_count, creating pool elements on
    /// demand; slots past index_list.Count are refreshed with no arguments, which btn_click treats
    /// as blank. After the first screenful it waits one frame per element, spreading instantiation
    /// across frames. Surplus pool elements from an earlier, longer list are then hidden.
    /// </summary>
    IEnumerator fill_grid()
    {
        Transform grid_root_trans = Define.item_element_list.transform;
        for (int i = 0; i < element_count; i++)
        {
            // Leaving the bag screen stops the fill: i is set past element_count so the loop ends,
            // and since that value exceeds element_in_one_page the coroutine waits one frame
            // first.
            if (UI_Root_manager.get_current_ui() != Define.UI_submenu.Bag_menu)
            {
                i = 10000000;
                if (i > element_in_one_page)
                {
                    yield return 1;
                }
                continue;
            }
            // The pool only grows; a new element gets the shared button listener, joins the grid
            // and has its Scroll_list_element_Item stored at the same index in item_element_ctl.
            if (element_container.element_list.Count <= i)
            {
                if (item_element == null)
                    item_element = Resources.Load("Prefabs/UI/item_element") as GameObject;
                element_container.element_list.Add(GameObject.Instantiate(item_element));
                int element_index = element_container.element_list.Count - 1;
                Common.setButtonEventListener(element_container.element_list[element_index]);
                element_container.element_list[element_index].transform.SetParent(grid_root_trans);

                element_container.item_element_ctl.Add(
                    element_container.element_list[element_index].GetComponent<Scroll_list_element_Item>());
            }

            element_container.element_list[i].SetActive(true);
            // Removing and then assigning the handler leaves btn_click as the only click handler
            // on a reused element, so no click fires twice.
            MyButton.Get(element_container.element_list[i]).onClick -= btn_click;
            MyButton.Get(element_container.element_list[i]).onClick = btn_click;
            if (i < index_list.Count)
            {
                switch (current_item_class)
                {
                    case Define.Item_class.Materials:
                        element_container.item_element_ctl[i].set_and_refresh_element(Define.Item_class.Materials, index_list[i]);
                        break;
                    case Define.Item_class.Use_Items:
                        element_container.item_element_ctl[i].set_and_refresh_element(Define.Item_class.Use_Items, index_list[i]);
                        break;
                    case Define.Item_class.Totems:
                        element_container.item_element_ctl[i].set_and_refresh_element(Define.Item_class.Totems, index_list[i]);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                element_container.item_element_ctl[i].set_and_refresh_element();
            }
            // Slots up to element_in_one_page + 1 fill in the first frame; each later slot costs
            // one frame.
            if (i > element_in_one_page)
            {
                yield return 1;
            }
        }
        // Walks back from the end of the pool down to element_count, hiding elements this list
        // does not use; leaving the bag screen sets i to -1 to end the loop.
        for (int i = element_container.element_list.Count - 1; i >= element_count; i--)
        {
            if (UI_Root_manager.get_current_ui() != Define.UI_submenu.Bag_menu)
            {
                i = -1;
                continue;
            }
            element_container.element_list[i].SetActive(false);
        }
        yield return 1;
    }

    /// <summary>
    /// 道具列表点击道具（选中道具）
    /// </summary>
    /// <param name="btn_obj"></param>
    void btn_click(GameObject btn_obj)
    {
        // Ignores clicks while a network request is pending or when another screen is on top.
        if (!Define.has_call_back)
        {
            return;
        }
        if (UI_Root_manager.get_current_ui() != Define.UI_submenu.Bag_menu)
        {
            return;
        }

        Scroll_list_element_Item ctl = btn_obj.GetComponent<Scroll_list_element_Item>();

        // Blank slots beyond the stocked entries do nothing.
        if (ctl.is_element_blank())
        {
            return;
        }

        // A locked element opens a tip popup instead of selecting; confirming it reruns
        // reset_scroll_list_and_btn through sure_change_item_contaner.
        if (ctl.is_element_lock())
        {
            Tip_popmenu popmenu = Define.UI_Root_mngr.open_popmenu_and_get_manager<Tip_popmenu>(Define.UI_popmenu.Tip_popmenu, true);
            popmenu.init("tip_bag_title", "tip_bag_info", true);
            popmenu.sure_click = sure_change_item_contaner;
        }
        else
        {
            // The use button is unmasked here; the Use_Items branch may mask it again, while
            // materials and totems keep it enabled.
            UseBtnMaskObj.SetActive(false);
            Define.Item_class current_class = ctl.get_item_class();
            int index = ctl.get_item_index();
            current_item_index = index;
            ItemSelect.SetActive(true);
            // Re-parenting the pulsing frame to the clicked button and zeroing its local position
            // centres it on that button.
            ItemSelect.transform.SetParent(btn_obj.transform);
            ItemSelect.transform.localPosition = new Vector3(0, 0, 0);
            item_nameText.enabled = true;
            item_iconImg.enabled = true;
            item_desText.enabled = true;
            switch (current_class)
            {
                case Define.Item_class.Use_Items:
                    //种子
                    if (index >= 501)
                    {
                        string name_key = "name_" + Base_Data.plant[index].name_key;
                        string name = Language_manager.get_value(Define.string_type.Item, name_key);

                        string des_key = "des_" + Base_Data.plant[index].name_key;
                        string des = Language_manager.get_value(Define.string_type.Item, des_key);

                        item_nameText.text = name + Language_manager.get_value(Define.string_type.Tip, "seed");
                        item_desText.text = des;
                        item_iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_ITEM, Base_Data.plant[index].icon_index);
                        int count = Game_Data.warehouse_stock.items[index];
                        item_nameText.text += "x" + count;
                        UseBtnMaskObj.SetActive(true);
                    }
                    else
                    {
                        string name_key = "name_" + Base_Data.item[index].name_key;
                        string name = Language_manager.get_value(Define.string_type.Item, name_key);
                        item_nameText.text = name;

                        string des_key = "des_" + Base_Data.item[index].name_key;
                        string des = Language_manager.get_value(Define.string_type.Item, des_key);
                        item_desText.text = des;

                        int icon_index = Base_Data.item[index].icon_index;
                        item_iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_ITEM, Base_Data.item[index].icon_index);

                        int count = Game_Data.warehouse_stock.items[index];
                        item_nameText.text += "x" + count;
                        // Ordinary items are usable here only when their can_use_in_bag flag is
                        // set; otherwise the button is masked.
                        UseBtnMaskObj.SetActive(!Base_Data.item[index].can_use_in_bag);
                    }
                    break;
                case Define.Item_class.Materials:
                    string name_key1 = "name_" + Base_Data.material[index].name_key;
                    string name1 = Language_manager.get_value(Define.string_type.Item, name_key1);
                    item_nameText.text = name1;

                    string des_key1 = "des_" + Base_Data.material[index].name_key;
                    string des1 = Language_manager.get_value(Define.string_type.Item, des_key1);
                    item_desText.text = des1;

                    int icon_index1 = Base_Data.material[index].icon_index;
                    item_iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_MATERIAL, Base_Data.material[index].icon_index);

                    int count1 = Game_Data.warehouse_stock.materials[index];
                    item_nameText.text += "x" + count1;
                    break;
                case Define.Item_class.Totems:
                    string name_key2 = "name_" + Base_Data.totem[index].name_key;
                    string name2 = Language_manager.get_value(Define.string_type.Item, name_key2);
                    item_nameText.text = name2;

                    string des_key2 = "des_" + Base_Data.totem[index].name_key;
                    string des2 = Language_manager.get_value(Define.string_type.Item, des_key2);
                    item_desText.text = des2;

                    int icon_index2 = Base_Data.totem[index].icon_index;
                    item_iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM, Base_Data.totem[index].icon_index);

                    int count2 = Game_Data.warehouse_stock.totems[index];
                    item_nameText.text += "x" + count2;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// スクロールリストの中道具タグは、スクロールリスト（の取引）
    /// </summary>
    public void sure_change_item_contaner()
    {
        reset_scroll_list_and_btn();
    }

    /// <summary>
    /// 点击道具页面并开启道具Tag。
    /// </summary>
    public void tag_switch_to_item()
    {
        current_item_class = Define.Item_class.Use_Items;
        reset_scroll_list_and_btn();
    }

    /// <summary>
    /// 点击材料页面并开启材料Tag。
    /// </summary>
    public void tag_switch_to_material()
    {
        current_item_class = Define.Item_class.Materials;
        reset_scroll_list_and_btn();
    }

    /// <summary>
    /// 点击图腾页面并开启图腾Tag。
    /// </summary>
    public void tag_switch_to_totem()
    {
        current_item_class = Define.Item_class.Totems;
        reset_scroll_list_and_btn();
    }

    /// <summary>
    /// 点击道具页面的返回按钮，回到之前的页面。
    /// </summary>
    public void back_to_op_menu()
    {
        if (!Define.has_call_back)
        {
            return;
        }
        Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Risk_Menu, false,false);
    }

    /// <summary>
    /// 点击图腾页面的返回按钮，跳转图腾界面。
    /// </summary>
    public void switch_to_totem_menu()
    {
        if (!Define.has_call_back)
            return;
        Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Totem_Menu, false, false);
    }

    /// <summary>
    /// Use_Items goes through use_item and Materials opens the warehouse item popup for
    /// current_item_index; the Totems tab does nothing here.
    /// </summary>
    public void use_btn_click()
    {
        switch (current_item_class)
        {
            case Define.Item_class.Use_Items:
                use_item();
                break;
            case Define.Item_class.Materials:
                Warehouse_item_popmenu popmenu = Define.UI_Root_mngr.open_popmenu_and_get_manager<Warehouse_item_popmenu>(Define.UI_popmenu.Warehouse_Item_Popmenu, true);
                popmenu.init(current_item_class, current_item_index, true);
                break;
            case Define.Item_class.Totems:

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 使用道具分流。
    /// </summary>
    void use_item()
    {
        // Chooses the effect from current_item_index; indexes with no case fall through to
        // locked_item, which only shows a tip.
        switch (current_item_index)
        {
            case 2://路标石 刷新地图boss触发时间
                // Compares stages as main_index * 5 + stage_index, using the cleared maxima for
                // this difficulty (difficulty - 1 indexes the arrays). For example main 3, stage 2
                // gives 17, and max level 3 with max min 4 gives 19, so the stone is allowed.
                if (Game_Data.current_map_area.main_index * 5 + Game_Data.current_map_area.stage_index <= Game_Data.MaxMapLevel[Game_Data.current_map_area.difficulty-1] * 5 + Game_Data.MaxMinLevel[Game_Data.current_map_area.difficulty - 1])
                {
                    string mapId = Game_Data.current_map_area.main_index + "_" + Game_Data.current_map_area.difficulty + "_" + Game_Data.current_map_area.stage_index;
                    int bossCd = Base_Data.get_bossCd_bymapId(mapId);
                    // Time left before the boss is due is boss_cd_time + bossCd - now; if it is
                    // already zero or less, the stone is not needed and nothing is sent.
                    TimeSpan timespan = (Game_Data.current_map_area.boss_cd_time.AddSeconds(bossCd)) - DateTime.Now;
                    
                    if (timespan<=TimeSpan.Zero)
                    {
                        string tip = Language_manager.get_value(Define.string_type.Tip, "pathing_stone_notneed");
                        Common.tip(tip);
                    }
                    else
                    {
                        apply_usefreashCD();
                    }
                }
                else
                {
                    string tip = Language_manager.get_value(Define.string_type.Tip, "pathing_stone_warming");
                    Common.tip(tip);
                }
                break;
            case 4:
                UseFishEatCountItem();
                break;
            case 7://金道具1
            case 8://金道具2
            case 9://金道具3
            case 10://金道具4
                apply_gold_item();
                break;
            case 11://经验道具1
            case 12://经验道具2
            case 13://经验道具3
            case 14://经验道具4
                apply_exp_item();
                break;
            case 15://技能点1
            case 16://技能点2
            case 17://技能点3
                apply_skillpoint_item();
                break;
            case 18://双倍奖励1
            case 19://双倍奖励2
                apply_doublerewardItem();
                break;
            default:
                locked_item();
                break;
        }
        Common.log("使用道具id" + current_item_index);
    }
    /// <summary>
    /// 准备道具
    /// </summary>
    void locked_item()
    {
        Common.tip("此道具暂不开放");
    }
    /// <summary>
    /// 使用财宝石，发送网络信息并提示玩家。
    /// </summary>
    void apply_gold_item()
    {
        // Shared guard for all use requests: has_call_back false means a reply is pending, so a
        // second send is refused until the callback sets it back.
        if (!Define.has_call_back)
        {
            return;
        }

        //发送网络请求
        ActionParam ap = new ActionParam();
        ap["ID"] = current_item_index;

        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        // The request is sent before the flag is cleared and the timeout timer started;
        // UseGoldItemCallback undoes both.
        Net.Instance.Send(1095, UseGoldItemCallback, ap, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }
    /// <summary>
    /// 使用财宝石的回调方法，作出提示并更改data数据。
    /// </summary>
    /// <param name="result"></param>
    void UseGoldItemCallback(ActionResult result)
    {
        // The server's MSG field holds the gold amount as text; int.Parse throws if it is not a
        // whole number, and then the flag stays false and the timer keeps running.
        int num = int.Parse(result["MSG"].ToString());
        //金钱增加
        Define.UI_Root_mngr.add_gold(num);
        //更新提示
        string get_gold_tip = Language_manager.get_value(Define.string_type.Tip, "get_gold");
        Common.tip(get_gold_tip + num);
        //更新道具数量
        Game_Data.warehouse_stock.items[current_item_index]--;

        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
        reset();
    }

    /// <summary>
    /// 使用经验道具发送网络申请。
    /// </summary>
    void apply_exp_item()
    {
        // Same request pattern as apply_gold_item, with UseExpItemCallback as the reply handler.
        if (!Define.has_call_back)
        {
            return;
        }
        //发送网络请求
        ActionParam ap = new ActionParam();
        ap["ID"] = current_item_index;

        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1094, UseExpItemCallback, ap, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();

    }

    /// <summary>
    /// 使用经验道具回调方法。
    /// </summary>
    /// <param name="result"></param>
    void UseExpItemCallback(ActionResult result)
    {
        //经验增加
        int exp = int.Parse(result["MSG"].ToString());
        // Experience gained comes from the MSG field of the reply, parsed as an integer like the
        // gold amount.
        Define.UI_Root_mngr.add_exp(exp);
        //更新提示
        string get_exp_tip = Language_manager.get_value(Define.string_type.Tip, "get_exp");
        Common.tip(get_exp_tip + exp);
        //更新道具数量
        Game_Data.warehouse_stock.items[current_item_index]--;

        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
        reset();
    }

    /// <summary>
    /// Same request pattern as apply_gold_item, handled by UseSkillPointItemCallback.
    /// </summary>
    void apply_skillpoint_item()
    {
        if (!Define.has_call_back)
        {
            return;
        }
        //发送网络请求
        ActionParam ap = new ActionParam();
        ap["ID"] = current_item_index;

        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1096, UseSkillPointItemCallback, ap, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();

    }

    /// <summary>
    /// The points come from the item index rather than the reply: 15 gives 1, 16 gives 5, 17 gives
    /// 10, and any other index gives 0.
    /// </summary>
    void UseSkillPointItemCallback(ActionResult result)
    {
        int skillpoint = 0;
        if (current_item_index == 15)
            skillpoint = 1;
        if (current_item_index == 16)
            skillpoint = 5;
        if (current_item_index == 17)
            skillpoint = 10;

        Game_Data.tribe.skillpoint += skillpoint;
        //更新提示
        string get_skillpoint_tip = Language_manager.get_value(Define.string_type.Tip, "get_skillpoint");
        Common.tip(get_skillpoint_tip + skillpoint);
        //更新道具数量
        Game_Data.warehouse_stock.items[current_item_index]--;

        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
        reset();
    }

    /// <summary>
    /// Same request pattern as apply_gold_item, handled by UseDoubleRewardItemCallback.
    /// </summary>
    void apply_doublerewardItem()
    {
        if (!Define.has_call_back)
        {
            return;
        }
        //发送网络请求
        ActionParam ap = new ActionParam();
        ap["ID"] = current_item_index;

        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1097, UseDoubleRewardItemCallback, ap, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }

    /// <summary>
    /// A negative remaining time is reset to 0 before adding, so the new duration counts from now:
    /// index 18 adds 3600 seconds and 19 adds 10800. From -50, item 18 leaves 3600.
    /// </summary>
    void UseDoubleRewardItemCallback(ActionResult actionResult)
    {
        if(current_item_index==18)
        {
            if (Game_Data.DoubleRewardExpiredTime < 0)
            {
                Game_Data.DoubleRewardExpiredTime = 0;
            }
            Game_Data.DoubleRewardExpiredTime += 60 * 60;
        }
        if(current_item_index==19)
        {
            if (Game_Data.DoubleRewardExpiredTime < 0)
            {
                Game_Data.DoubleRewardExpiredTime = 0;
            }
            Game_Data.DoubleRewardExpiredTime += 60 * 60 * 3;
        }
        string tip = Language_manager.get_value(Define.string_type.Tip, "start_double_item");
        Common.tip(tip);
        Game_Data.warehouse_stock.items[current_item_index]--;

        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
        reset();
    }
    /// <summary>
    /// 发送路标石使用申请。
    /// </summary>
    void apply_usefreashCD()
    {
        // Unlike the other requests, this one sends the current map's main index, stage index and
        // difficulty instead of an item ID.
        if (!Define.has_call_back)
        {
            return;
        }
        ActionParam ap = new ActionParam();
        ap["BigLevel"] = Game_Data.current_map_area.main_index;
        ap["SmallLevel"] = Game_Data.current_map_area.stage_index;
        ap["Difficulty"] = Game_Data.current_map_area.difficulty;

        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1100, UseFreashCDCallback, ap, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }

    /// <summary>
    /// Setting boss_cd_time to now minus bossCd makes boss_cd_time + bossCd equal now, so the check
    /// in use_item sees no time left; with bossCd 600 the stored time is ten minutes ago.
    /// </summary>
    void UseFreashCDCallback(ActionResult actionResult)
    {
        string tip = Language_manager.get_value(Define.string_type.Tip, "bosscd_refresh");
        Common.tip(tip);
        Game_Data.warehouse_stock.items[current_item_index]--;

        var mapId = Game_Data.current_map_area.main_index + "_" + Game_Data.current_map_area.difficulty + "_" +
                           Game_Data.current_map_area.stage_index;
        int bossCd = Base_Data.get_bossCd_bymapId(mapId);
        Game_Data.current_map_area.boss_cd_time = DateTime.Now.AddSeconds(-bossCd);
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
        reset();
    }

    /// <summary>
    /// Only opens the hero selection popup; no request is sent and no stock changes here.
    /// </summary>
    void UseFishEatCountItem()
    {
        if (!Define.has_call_back)
        {
            return;
        }

        Select_heroe_menu_manager list_manager = Define.UI_Root_mngr.open_popmenu_and_get_manager<Select_heroe_menu_manager>(Define.UI_popmenu.Select_hero_Popmenu, true);
        list_manager.init();

    }

    /// <summary>
    /// Marks every item as no longer new when the bag closes; the keys are copied first so the
    /// dictionary is not written while its key collection is being enumerated.
    /// </summary>
    void OnDisable()
    {
        List<int> keys = new List<int>();
        foreach (int key in Game_Data.warehouse_stock.item_is_new.Keys)
        {
            keys.Add(key);
        }
        for (int i=0;i<keys.Count;i++)
        {
            Game_Data.warehouse_stock.item_is_new[keys[i]] = false;
        }
    }

    public void tip_click()
    {
    }

}
