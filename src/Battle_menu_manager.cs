/*
 * Drives the battle screen's side menu: a three-tab panel for chat, map selection and a 24-slot
 * bag; a boss button whose search percentage rises by one each time a little over 0.2 s of frame
 * time builds up; and a drop-down difficulty selector. Awake looks up the background manager,
 * locks the boss button at 0% and builds the map list and bag grid from prefabs loaded through
 * Resources. Start then opens the chat tab and writes the placeholder into the input field. Typed
 * text flows from OnChangeValue into input_info, which CreateChatText turns into a coloured,
 * timestamped line stacked in a growing container. Several handlers first collapse the difficulty
 * list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class Battle_menu_manager : MonoBehaviour
{
    public GameObject smallMapObj;
    public GameObject ChatPanal;
    public GameObject MapPanal;
    public GameObject BagPanal;
    public InputField input;
    public RectTransform TextContaner;
    public RectTransform TextContanerMask;
    /// <summary>
    /// Found by scene object name in Awake; switch_bg_to relies on it.
    /// </summary>
    Battle_BG_manager bg_mngr;
    public GameObject boss_btn_animObj;
    public Text boss_text;
    public GameObject boss_btn_maskObj;
    public Image boss_ExpImg;
    public Button boss_btn;
    /// <summary>
    /// Boss search progress in percent. It rises by one per timer step and goes back to 0 only in
    /// switch_to_maunul. Nothing caps it, so it keeps climbing past 100, and the &gt;= 100 check
    /// keeps the button enabled.
    /// </summary>
    int boss_battle_percent = 0;

    public Text nomal_btn_Text;
    public GameObject nomalBtnObj;
    public List<Sprite> smallMapList = new List<Sprite>();
    public RectTransform map_ScrollTransform;
    public RectTransform map_ContanerTransform;
    public GameObject MinMapPanal;
    public GameObject MapSelectPanal;
    public GameObject MapBottomArrow;
    public Text current_map_name_text;

    public Transform BagContaner;
    public List<GameObject> top_togo_light_list = new List<GameObject>();
    public List<GameObject> top_togo_dark_list = new List<GameObject>();
    public List<GameObject> chat_togo_light_list = new List<GameObject>();
    public List<GameObject> chat_togo_dark_list = new List<GameObject>();
    public List<GameObject> nomal_btnList = new List<GameObject>();

    public List<Sprite> map_icon_list = new List<Sprite>();

    //上面是界面相关的
    string backUpString = "输入聊天内容...";
    /// <summary>
    /// Used only to drop each new chat line by half this size below the lines already stacked: at
    /// 28 the offset is 14.
    /// </summary>
    float TextFontSize = 28f;
    string input_info = string.Empty;
    GameObject TextObj;
    bool isFinishingEditing = false;
    List<GameObject> world_chat_list = new List<GameObject>();
    /// <summary>
    /// Running total of the preferredHeight of every chat line created so far. It places the next
    /// line and decides when the container grows.
    /// </summary>
    float World_Chat_Contaner_Height = 0f;
    /// <summary>
    /// Chat channel 0–3, set by chat_togo_btn_click; it picks the prefix and colour in
    /// CreateChatText.
    /// </summary>
    int current_chat_type;
    /// <summary>
    /// Holds frame time for the boss timer. update_click also zeroes it while no map button is
    /// held, so both share this value.
    /// </summary>
    float time=0f;
    /// <summary>
    /// True while the difficulty options are expanded; it keeps opening and closing from running
    /// twice.
    /// </summary>
    bool NOMAL_BTN_LIST_OPENSTATE = false;

    /// <summary>
    /// Set while a map button is held down; drives the long-press timer in update_click.
    /// </summary>
    bool ClickState;
    int current_select_mapId;
    bool DoubleClickState;
    int Click_Count;
    float double_time = 0f;
    /// <summary>
    /// Seconds a map button has been held; past 1 s it triggers select_btn_click and starts
    /// counting again.
    /// </summary>
    float long_press_time = 0;
    /// <summary>
    /// Prefabs cached on the first Resources.Load so later instances reuse them.
    /// </summary>
    GameObject map_element;
    GameObject item_element;




    /// <summary>
    /// Builds the map entries and bag slots once here, so switching tabs later never rebuilds them;
    /// reset_bossbtn shows 0% and disables the boss button.
    /// </summary>
    void Awake()
    {
        bg_mngr = GameObject.Find("Battle_BG_manager").GetComponent<Battle_BG_manager>();
        reset_bossbtn();
        init_map();
        init_Bag();
    }

    void Start()
    {
        top_togo_btn_click(0);
        // Setting the flag before passing an empty value makes OnChangeValue write the placeholder
        // into the field and clear input_info.
        isFinishingEditing = true;
        OnChangeValue(string.Empty);
    }


    public void btn_small_map_click()
    {//点地图，下放 
        // Clicks are ignored while Define.has_call_back is false; back_to_op_menu uses the same
        // guard.
        if (!Define.has_call_back)
        { return; }

        Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.map_select_menu, false, false);

    }


    public void back_to_op_menu()
    {
        // The difficulty list is collapsed even when the guard below then returns.
        close_nomal_btn_list();
        if (!Define.has_call_back)
            return;
        Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Op_Menu, true, true);
    }

    void set_small_map_info(int id) //设置当前地图名称
    {
        // The key comes from current_select_mapId plus one, so map 0 reads "map_1_name".
        string txt_key = string.Format("map_{0:D}_name", current_select_mapId + 1);
        current_map_name_text.text = Language_manager.get_value(Define.string_type.Ui, txt_key);
    }


    void switch_bg_to(int new_terrain)
    {
        bg_mngr.clean_bg();
        bg_mngr.load_bg(new_terrain, Define.Map_BG_width);
    }
    public void top_togo_btn_click(int id) //切换上方三个标签
    {
        close_nomal_btn_list();//关闭难度选择列表

        // Both top toggle lists need at least three entries. An id outside 0–2 darkens every tab,
        // and the switch below then leaves the panels as they were.
        for (int i = 0; i < 3; i++)
        {
            if (i == id)//设置ID那个是被选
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

        switch (id)
        {
            case 0: //聊天
                ChatPanal.SetActive(true);
                MapPanal.SetActive(false);
                BagPanal.SetActive(false);
                // Opening chat always resets the channel to 0.
                chat_togo_btn_click(0);
                break;
            case 1: //地图
                ChatPanal.SetActive(false);
                MapPanal.SetActive(true);
                // Opening the map tab always starts on the mini map, not on the selection list.
                MinMapPanal.SetActive(true);
                MapSelectPanal.SetActive(false);
                BagPanal.SetActive(false);
                break;
            case 2: //背包
                ChatPanal.SetActive(false);
                MapPanal.SetActive(false);
                BagPanal.SetActive(true);
                break;
        }
    }



    public void chat_togo_btn_click(int id) //聊天标签列表
    {

        // Same light/dark swap for the four chat channels; both lists need at least four entries.
        for (int i = 0; i < 4; i++)
        {
            if (i == id)
            {
                chat_togo_light_list[i].SetActive(true);
                chat_togo_dark_list[i].SetActive(false);
            }
            else
            {
                chat_togo_light_list[i].SetActive(false);
                chat_togo_dark_list[i].SetActive(true);
            }
        }

        // Read by the next CreateChatText call; changing it does not recolour lines already sent.
        current_chat_type = id;
    }



    public void send_massage() //发送消息 
    {
        close_nomal_btn_list();
        CreateChatText();
        // Clears input_info after sending. If editing has ended, the field also shows the
        // placeholder again.
        OnChangeValue(string.Empty);
    }





    //聊天文本逻辑
    public void OnChangeValue(string value) //键盘按下
    {
        // The placeholder is written once per finished edit: the flag is cleared right after, so
        // further empty values only clear input_info until OnEndEdit arms it again.
        if (string.IsNullOrEmpty(value) && isFinishingEditing)
        {
            input.text = backUpString;
            isFinishingEditing = false;
        }
        input_info = value;
    }
    public void OnEndEdit(string value) //键盘后期效果 
    {
        // Arms OnChangeValue and CreateChatText for the next empty value.
        isFinishingEditing = true;
    }



    public void switch_to_maunul()//手动按钮方法
    {
        close_nomal_btn_list();
        // Manual mode restarts the boss search from 0% and locks the button again.
        Define.UI_Root_mngr.switch_to_manual_battle_mode();
        boss_battle_percent = 0;
        reset_bossbtn();
    }


    public void switch_to_auto()
    {
        Define.UI_Root_mngr.switch_to_auto_battle_mode();
    }


    public void CreateChatText() //发送消息之后，把输入框的值转化成消息
    {
        // Returns only when the text is empty and editing has ended. An empty value while the flag
        // is false still produces a line holding just the prefix and the time.
        if (string.IsNullOrEmpty(input_info) && isFinishingEditing)
            return;

        if (TextObj == null)
        {
            // Loaded once and cached in TextObj.
            TextObj = Resources.Load("Prefabs/UI/chat_element") as GameObject;
        } //没有预制体那么就把预制体加载进来
        GameObject NetObj = GameObject.Instantiate(TextObj);//把预制体复制一份出来存放在预制体
        NetObj.transform.parent = TextContaner;//把复制出来的预制体放到聊天的容器里面
        // Each line goes below all earlier ones. With a mask 400 tall, 60 units already used and
        // font size 28: y = 200 - 60 - 14 = 126.
        NetObj.transform.localPosition = new Vector3(0, TextContanerMask.rect.height / 2 - World_Chat_Contaner_Height - TextFontSize / 2, 0);
        world_chat_list.Add(NetObj);
        Text chat_text = NetObj.GetComponent<Text>();

        string type_name = string.Empty;//聊天类型
        string sender_name = string.Empty;

        System.DateTime time = System.DateTime.Now;
        int hour = time.Hour;
        int minute = time.Minute;
        int second = time.Second;

        // Each field is padded to two digits, so 9:05:03 becomes " (09:05:03)".
        string d_hour = (hour < 10) ? ("0" + hour) : hour.ToString();
        string d_minute = (minute < 10) ? ("0" + minute) : minute.ToString();
        string d_second = (second < 10) ? ("0" + second) : second.ToString();
        string clock = " (" + d_hour + ":" + d_minute + ":" + d_second + ")";//小括号里面的内容   

        //以下是聊天用户样式
        switch (current_chat_type)
        {
            // A channel outside 0–3 leaves prefix and sender empty and keeps the prefab's colour.
            case 0:
                type_name = "(世界) ";
                sender_name = "我: ";
                chat_text.color = Common.set_color_by_int(255, 255, 255, 255);
                break;
            case 1:
                type_name = "(工会) ";
                sender_name = "我: ";
                chat_text.color = Common.set_color_by_int(134, 255, 15, 255);
                break;
            case 2:
                type_name = "(私聊) ";
                sender_name = "我: ";
                chat_text.color = Common.set_color_by_int(176, 0, 219, 255);
                break;
            case 3:
                type_name = "(战斗) ";
                sender_name = "我: ";
                chat_text.color = Common.set_color_by_int(255, 68, 10, 255);
                break;
        }

        //以下是聊天换行
        chat_text.text = type_name + sender_name + input_info + clock;
        // The height is read after the text is set, so a wrapped line counts at its full height.
        World_Chat_Contaner_Height += chat_text.preferredHeight;//累加文本高度
        // The container grows once the total passes its height less half a line. For a container
        // 400 tall with 40-unit lines, a total of 420 exceeds 380, so it becomes 420 tall and y is
        // set to (420 - 400) / 2 = 10.
        if (World_Chat_Contaner_Height > TextContaner.sizeDelta.y - chat_text.preferredHeight / 2)
        {
            TextContaner.sizeDelta = new Vector2(TextContaner.sizeDelta.x, World_Chat_Contaner_Height); //超出预定内容，扩展容器
            TextContaner.localPosition = new Vector2(0, (TextContaner.rect.height - TextContanerMask.rect.height) / 2);//归位聊天容器
        }
    }


    void reset_bossbtn()//Boss按钮方法
    {

        // At 100% or more the mask, text and fill are hidden, and the animated button becomes
        // clickable.
        if (boss_battle_percent >= 100)
        {
            boss_btn.interactable = true;
            boss_btn_maskObj.SetActive(false);
            boss_text.enabled = false;
            boss_btn_animObj.SetActive(true);
            boss_ExpImg.enabled = false;
        }
        else
        {
            boss_btn.interactable = false;
            boss_btn_maskObj.SetActive(true);
            boss_text.enabled = true;
            boss_btn_animObj.SetActive(false);
            string old_txt = Language_manager.get_value(Define.string_type.Tip, "search");

            // At 45%, for example, this shows the localized search tip, a line break and "45%",
            // with a fill of 0.45.
            boss_text.text = old_txt + "\n" + boss_battle_percent + "%";
            boss_ExpImg.enabled = true;
            boss_ExpImg.fillAmount = (float)boss_battle_percent / 100.0f;
        }
    }
    void update_bosspercent()//BOSS搜索进度
    {
        time += Time.deltaTime;
        // A step needs a little over 0.2 s of frames, so reaching 100% takes more than 20 s.
        if (time > 0.2)
        {
            boss_battle_percent = boss_battle_percent + 1;
            reset_bossbtn();
            // The timer is set to 0 instead of having 0.2 subtracted, so the time past 0.2 s is
            // dropped.
            time = 0f;
        }
    }


    void Update()
    {
        //手动自动切换BOSS时间
        update_bosspercent();
    }




    //以下是右上角切换事件



    public void select_nomal_btn_click()
    {
        // Repeated clicks while the list is expanded are ignored.
        if (NOMAL_BTN_LIST_OPENSTATE == true)
        {
            return;
        }
        open_nomal_btn_list();
    }



    public void nomal_btn_click(int id) //右上角难度点击处理
    {
        // Ids outside 0–2 leave the label unchanged but still collapse the list.
        switch (id)
        {
            case 0:
                nomal_btn_Text.text = Language_manager.get_value(Define.string_type.Tip, "difficulty_1");//正常
                break;
            case 1:
                nomal_btn_Text.text = Language_manager.get_value(Define.string_type.Tip, "difficulty_2");//困难
                break;
            case 2:
                nomal_btn_Text.text = Language_manager.get_value(Define.string_type.Tip, "difficulty_3");//地狱
                break;
        }
        close_nomal_btn_list();
    }



    void open_nomal_btn_list()//打开columns
    {
        for (int i = 0; i < nomal_btnList.Count; i++)
        {
            GameObject old_obj = nomal_btnList[i];
            old_obj.SetActive(true);
            // Each option starts again at the origin and slides down 60 units per position over
            // 0.1 s, so the third one lands at -120.
            old_obj.transform.localPosition = new Vector3(0, 0, 0);
            old_obj.transform.DOLocalMoveY(-60f * i, 0.1f);
        }
        // The collapsed button is hidden while its options are shown.
        nomalBtnObj.SetActive(false);
        NOMAL_BTN_LIST_OPENSTATE = true;
    }


    void close_nomal_btn_list()//关闭columns
    {
        // Closing a list that is already closed does nothing, so handlers can call this
        // unconditionally.
        if (NOMAL_BTN_LIST_OPENSTATE == false)
        {
            return;
        }
        for (int i = 0; i < nomal_btnList.Count; i++)
        {
            GameObject old_obj = nomal_btnList[i];
            old_obj.SetActive(true);
            // old_obj is declared inside the loop, so each callback deactivates its own option
            // once it is back at 0.
            old_obj.transform.DOLocalMoveY(0f, 0.1f).OnComplete(() => { old_obj.SetActive(false); });
        }
        nomalBtnObj.SetActive(true);
        NOMAL_BTN_LIST_OPENSTATE = false;
    }















    //以下是地图菜单
    void init_map()//初始化地图
    {
        // Builds exactly nine entries; map_icon_list must hold at least nine sprites.
        for (int i = 0; i < 9; i++)
        {
            if (map_element == null)
            {
                map_element = Resources.Load("Prefabs/UI/map_element") as GameObject;
            }
            GameObject Obj = GameObject.Instantiate(map_element);
            Obj.transform.parent = map_ContanerTransform;
            map_item mi_script = Obj.GetComponent<map_item>();

            // Keys are one-based: entry 0 reads "map_1_name".
            string txt_key = string.Format("map_{0:D}_name", i + 1);
            mi_script.map_name.text = Language_manager.get_value(Define.string_type.Ui, txt_key);//给图片加载值
            mi_script.map_icon.sprite = map_icon_list[i];
            mi_script.map_id = i;
            set_event_listener(Obj);
            // Selecting entry 0 sets current_select_mapId to 0 and fills the mini map's name text
            // during Awake.
            if (i == 0)
            {
                map_select_click(Obj);
            }
        }
    }



    public void OnDrag(GameObject btn_obj, Vector2 delta_v2)//拖动
    {
        // Horizontal motion is dropped, so dragging moves the parent container only vertically.
        delta_v2.x = 0;
        btn_obj.transform.parent.Translate(delta_v2);
    }

    public void btn_pressed(GameObject btn_obj)
    {
        // Shrinks the button to 95% while pressed and starts the long-press timing.
        btn_obj.transform.localScale = Common.set_v3(0.95f, 0.95f, 1);
        ClickState = true;
    }

    public void btn_unpressed(GameObject btn_obj)
    {
        btn_obj.transform.localScale = Common.set_v3(1, 1, 1);
        ClickState = false;
    }

    public void map_select_click(GameObject go)
    {
        map_item item_script = go.GetComponent<map_item>();
        // The id is stored before select_btn_click so the mini map shows the newly chosen name.
        current_select_mapId = item_script.map_id;
        select_btn_click();
    }

    public void set_event_listener(GameObject btn_obj)
    {
        EventTriggerListener.Get(btn_obj).onClick = map_select_click;
        EventTriggerListener.Get(btn_obj).onDown = btn_pressed;
        EventTriggerListener.Get(btn_obj).onUp = btn_unpressed;
        // Leaving the button counts as a release: scale is restored and the long press stops.
        EventTriggerListener.Get(btn_obj).onExit = btn_unpressed;
    }




    public void select_btn_click()
    {
        open_close_map_select_panal(1);
    }

    public void open_close_map_select_panal(int id)
    {
        // 0 shows the selection list; any other id shows the mini map and refreshes its name.
        if (id == 0)
        {
            MinMapPanal.SetActive(false);
            MapSelectPanal.SetActive(true);
        }
        else
        {
            MinMapPanal.SetActive(true);
            MapSelectPanal.SetActive(false);

            set_small_map_info(current_select_mapId);
        }
    }


    //长按与双击状态
    void update_click()
    {
        // After 1 s held, select_btn_click runs and the timer starts again, so holding the button
        // repeats it every second.
        if (ClickState)
        {
            long_press_time += Time.deltaTime;
            if (long_press_time > 1.0f)
            {
                long_press_time = 0;
                select_btn_click();
            }
        }
        else
        {
            time = 0;//这里复用了boss时间处理的函数 
        }

        // The double-click window closes after 0.3 s, which clears Click_Count and the state.
        if (DoubleClickState)//计算双击状态
        {
            double_time += Time.deltaTime;
            if (double_time >= 0.3)
            {
                double_time = 0f;
                Click_Count = 0;
                DoubleClickState = false;
            }
        }
    }

    public void scroll_rect_value_changed() //地图拖动
    {
        MapBottomArrow.SetActive(true);
        // The arrow hides once the list is scrolled to its end. With a container 900 tall and a
        // view 500 tall, the threshold is 200, so y = 210 hides it.
        if (map_ContanerTransform.localPosition.y > (map_ContanerTransform.rect.height - map_ScrollTransform.rect.height) / 2)//容器高度减去滚动区域高度
        {
            MapBottomArrow.SetActive(false);
        }
    }







    //以下是背包的内容
    void init_Bag()
    {
        // Creates 24 slots. Only slot 0 holds an item (Materials, index 1); the rest are blank.
        for (int i = 0; i < 24; i++)
        {
            if (item_element == null)
            {
                item_element = Resources.Load("Prefabs/UI/item_element") as GameObject;
            }
            GameObject Obj = GameObject.Instantiate(item_element);
            Obj.transform.parent = BagContaner;

            Scroll_list_element_Item item_script = Obj.GetComponent<Scroll_list_element_Item>();
            //初始界面强插一个随便什么元素，便于观察
            if (i == 0)
            {
                item_script.set_and_refresh_element(Define.Item_class.Materials, 1);
            }
            else
                item_script.set_and_refresh_element();

            EventTriggerListener.Get(Obj).onClick -= bag_item_btn_click;
            // The assignment replaces any earlier delegate, leaving only this click handler.
            EventTriggerListener.Get(Obj).onClick = bag_item_btn_click;
        }
    }


    void bag_item_btn_click(GameObject btn_obj)
    {
        Scroll_list_element_Item item_script = btn_obj.GetComponent<Scroll_list_element_Item>();
        // Clicking a blank slot does nothing.
        if (item_script.is_element_blank())
            return;

        Define.Item_class item_class = item_script.get_item_class();
        int item_index = item_script.get_item_index();
        Warehouse_item_popmenu WIMM = Define.UI_Root_mngr.open_popmenu_and_get_manager<Warehouse_item_popmenu>(Define.UI_popmenu.Warehouse_Item_Popmenu, true);
        // Passes false as the third argument; the creel's sell button passes true to the same
        // popup.
        WIMM.init(item_class, item_index, false);
    }




}
