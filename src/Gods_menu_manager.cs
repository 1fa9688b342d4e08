/*
 * Drives a god-selection screen with two parts: a row of equipped slots built from
 * Game_Data.current_gods, and a scrollable pool in GodContaner holding every other listed god.
 * Clicking a pool god shows its details, scrolls it to the middle and opens a one-slot gap beside
 * it. Its select button enters change state, where clicking an equipped slot sends a swap request,
 * and the reply rebuilds both rows through refresh. SelectGodId, ClickGodId, CurrentChangeGodId,
 * select_indext and isChangeGodState carry the choice between these handlers, and
 * Define.has_call_back blocks new requests while one is pending.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using System.Globalization;

public class Gods_menu_manager : MonoBehaviour {
    public RectTransform GodContaner;
    public RectTransform GodMask;
    public Text NameText;
    public Text DesText;
    public Image Skill_IconImg1;
    public Image Skill_IconImg2;
    public Text Skill_InfoText1;
    public Text Skill_InfoText2;
    public Transform ChangeBtn;
    public Image ChangeGodImg;
    public TextInfoTip textinfotip;
    public GameObject god_select_mask;
    public Sprite god_bg;

    /// <summary>
    /// One entry per equipped slot. init_use_god and close_god_anim index it by slot number, so it
    /// needs at least as many objects as Game_Data.current_gods has entries.
    /// </summary>
    public List<GameObject> UseGodList = new List<GameObject>();
    /// <summary>
    /// Pool items created by init_other_god, in display order; a god_pop_item's list_index is its
    /// position here.
    /// </summary>
    private List<GameObject> OtherGodList = new List<GameObject>();
    /// <summary>
    /// Both icon lists are indexed by Base_Data.god[type].icon_index minus one, so icon_index
    /// counts from 1.
    /// </summary>
    public List<Sprite> UseGodIconList = new List<Sprite>();
    public List<Sprite> OtherGodIconList = new List<Sprite>();

    /// <summary>
    /// set_godUI_state toggles the first three entries, so at least three are needed.
    /// </summary>
    public List<GameObject> GodSelectAnim = new List<GameObject>();

    /// <summary>
    /// True after change_btn_click, while the chosen pool god waits for a target slot;
    /// equipped-slot clicks then swap instead of showing details.
    /// </summary>
    private bool isChangeGodState = false;
    /// <summary>
    /// God id of the last equipped slot clicked; refresh replaces the slot holding this id.
    /// </summary>
    private int CurrentChangeGodId = 0;
    /// <summary>
    /// Pool god chosen for equipping, sent as GodId and written into the slot.
    /// </summary>
    private int SelectGodId = 0;
    /// <summary>
    /// God whose details and skill tip are shown; god_item_click compares it with SelectGodId to
    /// detect a repeat click.
    /// </summary>
    private int ClickGodId = 0;
    public float god_element_width = 96f;
    public float god_element_spaceX = 2.0f;

    private GameObject god_pop_element = null;
    /// <summary>
    /// Set by grid_change and read by grid_move, so grid_move must run after grid_change.
    /// </summary>
    private bool GRID_CHANGER_SIZE_STATE;

    /// <summary>
    /// Matches the run of word characters and dots that follows an underscore, e.g. the 1.50 in a
    /// value like x_1.50.
    /// </summary>
    private Regex gpv_rg = new Regex(@"(?<=_)[\w\.]+");
    /// <summary>
    /// Index into OtherGodList of the clicked pool item; -1 after OnEnable and refresh until a pool
    /// item is clicked.
    /// </summary>
    private int select_indext = -1;
    /// <summary>
    /// Opens or refreshes the skill tip for ClickGodId. A go named icon1 selects the passive skill
    /// and any other name the active one. Values come from the action and buff tables, indexed
    /// first by id and then by the god's current level.
    /// </summary>
    public void tip_onclick(GameObject go)
    {
        // A hidden tip pops from 0.6 to 1.1 and then settles at 1.0, while a visible one only
        // pulses. DOKill runs first so tweens don't stack.
        if (!textinfotip.gameObject.activeSelf)
        {
            textinfotip.transform.DOKill();
            textinfotip.transform.localScale = Common.set_v3(0.6f, 0.6f, 1);
            textinfotip.transform.DOScale(1.1f, 0.1f).OnComplete(() =>
                {
                    textinfotip.transform.DOScale(1.0f, 0.05f);
                }
            );
            textinfotip.gameObject.SetActive(true);
        }
        else
        {
            textinfotip.transform.DOKill();
            textinfotip.transform.DOScale(1.1f, 0.05f).OnComplete(() =>
            {
                textinfotip.transform.DOScale(1.0f, 0.05f);
            }
            );
        }
        // Leaves the pressed icon at 0.95 scale; nothing here restores it.
        go.transform.localScale = Common.set_v3(0.95f, 0.95f, 1);
        if (go.name == "icon1")
        {
            textinfotip.titleText.text = Language_manager.get_value(Define.string_type.Tip, "passive_skill");
            string passive_key = Base_Data.god[ClickGodId].passive_key;
            int buffID = Base_Data.god[ClickGodId].passive_buff;
            string value = Singleton<ResourcesManager>.GetInstance().attackActionDatas[buffID][Game_Data.gods[ClickGodId].level].effectValues[0];
            // Keeps only the number after the underscore and reformats it, so 1.50 becomes 1.5.
            // Invariant culture makes the parse read the dot as a decimal point under any device
            // locale.
            value = float.Parse(gpv_rg.Match(value).ToString(), CultureInfo.InvariantCulture).ToString();
            textinfotip.infoText.text = Language_manager.get_value_with_inserted_parameter_value(Define.string_type.Skill, passive_key, value);

        }
        else
        {
            textinfotip.titleText.text = Language_manager.get_value(Define.string_type.Skill, "name_" + Base_Data.god[ClickGodId].active_key);
            string index = Base_Data.god[ClickGodId].active_key;
            int active_action_id = Base_Data.god[ClickGodId].active_action;
            var god_info = Game_Data.gods[ClickGodId];
            // The god type decides which numbers fill the active skill text.
            switch(god_info.type)
            {
                // Types 4 and 8 show the text with no inserted values.
                case 4:
                case 8:
                    textinfotip.infoText.text  = Language_manager.get_value(Define.string_type.Skill, index);
                    break;
                // These types insert the duration of the first buff the action applies.
                case 6:
                case 7:
                case 10:
                    var action = Singleton<ResourcesManager>.GetInstance().attackActionDatas[active_action_id][god_info.level];
                    List<string> values = new List<string>();
                    var skill_buff_id = action.buffIds[0];
                    values.Add(Singleton<ResourcesManager>.GetInstance().buffDatas[skill_buff_id][god_info.level].lastTime.ToString());
                    textinfotip.infoText.text = Language_manager.get_value_with_inserted_parameter(Define.string_type.Skill, index, values);
                    break;
                // Type 11 inserts the buff's first effect value times 100, so 0.25 shows as 25.
                case 11:
                    var action11 = Singleton<ResourcesManager>.GetInstance().attackActionDatas[active_action_id][god_info.level];
                    List<string> values11 = new List<string>();
                    var skill11_buff_id = action11.buffIds[0];
                    values11.Add((Singleton<ResourcesManager>.GetInstance().buffDatas[skill11_buff_id][god_info.level].effectValues[0]*100).ToString());
                    textinfotip.infoText.text = Language_manager.get_value_with_inserted_parameter(Define.string_type.Skill, index, values11);
                    break;
                // Type 13 inserts the buff's first two effect values, in order.
                case 13:
                    var action13 = Singleton<ResourcesManager>.GetInstance().attackActionDatas[active_action_id][god_info.level];
                    List<string> values13 = new List<string>();
                    var skill13_buff_id = action13.buffIds[0];
                    values13.Add(Singleton<ResourcesManager>.GetInstance().buffDatas[skill13_buff_id][god_info.level].effectValues[0].ToString());
                    values13.Add(Singleton<ResourcesManager>.GetInstance().buffDatas[skill13_buff_id][god_info.level].effectValues[1].ToString());
                    textinfotip.infoText.text = Language_manager.get_value_with_inserted_parameter(Define.string_type.Skill, index, values13);
                    break;
                // Any other type inserts all of the action's own effect values.
                default:
                    var action1 = Singleton<ResourcesManager>.GetInstance().attackActionDatas[active_action_id][god_info.level];
                    List<string> values2 = new List<string>(action1.effectValues);
                    textinfotip.infoText.text = Language_manager.get_value_with_inserted_parameter(Define.string_type.Skill, index, values2);
                    break;
            }

        }
    }
    public void close_tip()
    {
       textinfotip.gameObject.SetActive(false);
    }
    /// <summary>
    /// Fills each equipped slot with its god type and icon, or with god_bg when the type is 0,
    /// meaning an empty slot.
    /// </summary>
    void init_use_god()
    {
        for (int i = 0; i < Game_Data.current_gods.Count; i++)
        {
            int type = Game_Data.current_gods[i];
            GameObject go = UseGodList[i];
            var god = go.GetComponent<god_item>();
            Sprite temp = null;
            if (type != 0)
            {
                temp = UseGodIconList[Base_Data.god[type].icon_index - 1];
            }
            else
            {
                temp = god_bg;
            }
            god.rest_god_info(type, temp);
            // Listeners are cleared first because this runs on every OnEnable and refresh; without
            // that, each click would fire once per rebuild. go is declared inside the loop, so
            // each lambda keeps its own slot.
            god.GodButton.onClick.RemoveAllListeners();
            god.GodButton.onClick.AddListener(() => {
                use_god_item_click(go);
            });
        }
    }
    /// <summary>
    /// Destroys the previous pool items and rebuilds the pool from Game_Data.the_god_index,
    /// skipping any god that is already equipped. The first item created becomes the shown and
    /// highlighted god.
    /// </summary>
    void init_other_god()
    {
        for (int i = 0; i < OtherGodList.Count; i++)
        {
            Object.Destroy(OtherGodList[i]);
        }
        OtherGodList.Clear();
        if (OtherGodList.Count == 0)
        {
            // index counts only the items actually created, so it matches each item's position in
            // OtherGodList.
            int index = 0;
            int count = Game_Data.the_god_index.Count;
            for (int i = 0; i < Game_Data.the_god_index.Count; i++)
            {
                int key = Game_Data.the_god_index[i];
                var god = Game_Data.gods[key];
                bool isContains = false;
                for (int j = 0; j < Game_Data.current_gods.Count; j++)
                {
                    int game = Game_Data.current_gods[j];
                    if (game == god.type)
                    {
                        isContains = true;
                        break;
                    }
                }
                if (isContains)
                {
                    continue;
                }

                // The prefab is loaded once and cached in god_pop_element.
                if (god_pop_element == null)
                {
                    god_pop_element = Resources.Load("Prefabs/UI/god_pop_element") as GameObject;
                }
                GameObject go = GameObject.Instantiate(god_pop_element);
                go.transform.SetParent(GodContaner);
                OtherGodList.Add(go);
                var item = go.GetComponent<god_pop_item>();
                item.init(god.type, OtherGodIconList[Base_Data.god[god.type].icon_index - 1], index);
                item.set_mask_or_light(false);
                // A click on the item body selects the god, and a click on SelectButton starts
                // change state.
                MyButton.Get(item.button).onClick = god_item_click;
                Common.setButtonEventListener(item.SelectButton.gameObject);
                MyButton.Get(item.SelectButton.gameObject).onClick = change_btn_click;
                if (index == 0)
                {
                    //设置选中的god的详细信息
                    string name_key = string.Format("god_name_{0:D}", item.getId());
                    string des_key = string.Format("god_info_{0:D}", item.getId());
                    NameText.text = Language_manager.get_value(Define.string_type.Ui, name_key);
                    DesText.text = Language_manager.get_value(Define.string_type.Ui, des_key);
                    Skill_IconImg1.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SKILL, Base_Data.god[item.getId()].passive_icon_index);
                    Skill_IconImg2.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SKILL, Base_Data.god[item.getId()].active_icon_index);

                    Skill_InfoText1.text = Language_manager.get_value(Define.string_type.Skill, Base_Data.god[item.getId()].passive_key);
                    Skill_InfoText2.text = Language_manager.get_value(Define.string_type.Skill, Base_Data.god[item.getId()].active_key);
                    ClickGodId = item.getId();
                    item.set_mask_or_light(true);
                    setInfoState(true);
                }
                index++;
            }
        }
        // The width uses the count of all listed gods, equipped ones included, with a minimum of
        // four; the items are then tweened into place.
        change_grid_size(Game_Data.the_god_index.Count, true);
        resort_gods();
    }
    /// <summary>
    /// Selects a pool god: opens or closes the gap after it, scrolls it to the middle and shows its
    /// details. A second click on the same god while its button is open closes the gap instead.
    /// </summary>
    public void god_item_click(GameObject go)
    {
        var god_item = go.GetComponent<god_pop_item>();
        SelectGodId = god_item.getId();

        select_indext = god_item.list_index;

        // During the god tutorial the ScrollRect is enabled here and disabled again 0.5 s later by
        // tutal_delay. The CancelInvoke below stops repeated clicks from stacking timers.
        TutoralManager.getInstance().Next(Define.Tutoral_Type.God_Tutoral);
        if (TutoralManager.getInstance().current_type == Define.Tutoral_Type.God_Tutoral)
        {
            set_scroll_disable(true);
        }

        if (ClickGodId == SelectGodId) //当前有选择的god
        {
            if (god_item.button_open_state) //点击当前god关闭button
            {
                // Order matters. grid_change sets the width and the flag, grid_move reads the
                // flag, reste_pos lays items out for the new width, and move_pos opens the gap.
                grid_change(false);
                grid_move();
                reste_pos();
                close_current_button(false);
            }
            else
            {
                grid_change(true);
                grid_move();
                reste_pos();
                move_pos();
            }
        }
        else
        {
            grid_change(true);
            grid_move();
            reste_pos();
            move_pos();
        }
        // Moves the container so the clicked item lands on the mask's x. For example, with the
        // item at -98, the container at 196 and the mask at 0, offset is 196 and final_x is -98,
        // so the container goes to 98 and the item sits at 0.
        float go_x = go.transform.localPosition.x;
        float offset = GodContaner.localPosition.x - GodMask.localPosition.x;
        float final_x = -(go_x + offset);
        GodContaner.DOKill();
        GodContaner.DOLocalMoveX(GodContaner.localPosition.x + final_x, 0.2f);
        ClickGodId = SelectGodId;
        setInfoState(true);
        string name_key = string.Format("god_name_{0:D}", god_item.getId());
        string des_key = string.Format("god_info_{0:D}", god_item.getId());
        NameText.text = Language_manager.get_value(Define.string_type.Ui, name_key);
        DesText.text = Language_manager.get_value(Define.string_type.Ui, des_key);
        Skill_IconImg1.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SKILL, Base_Data.god[god_item.getId()].passive_icon_index);
        Skill_IconImg2.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SKILL, Base_Data.god[god_item.getId()].active_icon_index);

        Skill_InfoText1.text = Language_manager.get_value(Define.string_type.Skill, Base_Data.god[god_item.getId()].passive_key);
        Skill_InfoText2.text = Language_manager.get_value(Define.string_type.Skill, Base_Data.god[god_item.getId()].active_key);

        if (TutoralManager.getInstance().current_type == Define.Tutoral_Type.God_Tutoral)
        {
            CancelInvoke("tutal_delay");
            Invoke("tutal_delay", 0.5f);
        }
    }
    private void tutal_delay()
    {
        set_scroll_disable(false);
    }
    public void set_scroll_disable(bool enable)
    {
        var content = GodMask.GetComponent<ScrollRect>();
        content.enabled = enable;
    }
    /// <summary>
    /// Handles a click on an equipped slot. In change state it fills that slot with SelectGodId:
    /// directly when the tutorial is running or the slot is empty, otherwise through the confirm
    /// popup. Outside change state it shows the details of the slot's god.
    /// </summary>
    public void use_god_item_click(GameObject go)
    {
        var god_item = go.GetComponent<god_item>();
        CurrentChangeGodId = god_item.getId();
        ClickGodId = CurrentChangeGodId;
        // index is 1-based: the god in current_gods[0] gives 1, which is also the Index sent to
        // the server.
        int index = -1;
        for (int j = 0; j < Game_Data.current_gods.Count; j++)
        {
            if (CurrentChangeGodId == Game_Data.current_gods[j])
            {
                index = j + 1; //从第一个god开始下标是1
                break;
            }
        }
        if (isChangeGodState)
        {
            if (TutoralManager.getInstance().current_type == Define.Tutoral_Type.God_Tutoral)
            {
                apply_change_god(index); // 直接替换
            }
            else
            {
                if (Game_Data.current_gods[index - 1] == 0)
                {
                    apply_change_god(index); // 直接替换
                }
                else
                {
                    Change_god_popmenu change_Gold_Popmenu = Define.UI_Root_mngr.open_popmenu_and_get_manager<Change_god_popmenu>(Define.UI_popmenu.Change_God_Popmenu);
                    change_Gold_Popmenu.init(index, SelectGodId);
                }
            }
        }
        else
        {
            // An empty slot has id 0 and has no details to show.
            if (CurrentChangeGodId == 0)
            {
                return;
            }
            setInfoState(true);
            string name_key = string.Format("god_name_{0:D}", CurrentChangeGodId);
            string des_key = string.Format("god_info_{0:D}", CurrentChangeGodId);
            NameText.text = Language_manager.get_value(Define.string_type.Ui, name_key);
            DesText.text = Language_manager.get_value(Define.string_type.Ui, des_key);
            Skill_IconImg1.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SKILL, Base_Data.god[CurrentChangeGodId].passive_icon_index);
            Skill_IconImg2.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SKILL, Base_Data.god[CurrentChangeGodId].active_icon_index);

            Skill_InfoText1.text = Language_manager.get_value(Define.string_type.Skill, Base_Data.god[CurrentChangeGodId].passive_key);
            Skill_InfoText2.text = Language_manager.get_value(Define.string_type.Skill, Base_Data.god[CurrentChangeGodId].active_key);
        }
    }

    /// <summary>
    /// Sends request 1016 with the 1-based slot, the chosen god and IsClear 2. has_call_back stays
    /// cleared until the reply, so a second call before then returns early, and the timeout timer
    /// runs in the meantime.
    /// </summary>
    void apply_change_god(int index)
    {
        if (!Define.has_call_back)
        {
            return;
        }
        var data = new ActionParam();
        int godId = SelectGodId;
        int isClear = 2;
        int Index = index;
        data["Index"] = Index;
        data["GodId"] = godId;
        data["IsClear"] = isClear;
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream);
        Net.Instance.Send<ActionResult>(1016, apply_change_god_callback, data);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }
    /// <summary>
    /// On reply, advances the tutorial, resets god buffs and rebuilds both rows through
    /// refresh(true), then reopens requests and stops the timer.
    /// </summary>
    void apply_change_god_callback(ActionResult actionResult = null)
    {
        TutoralManager.getInstance().Next(Define.Tutoral_Type.God_Tutoral);
        Game_Data.reset_god_buffs();
        refresh(true);
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }
    /// <summary>
    /// Leaves change state without swapping: stops the slot and pool animations, unhighlights the
    /// pool and shows it again.
    /// </summary>
    void close_god_anim()
    {
        if (!isChangeGodState)
        {
            return;
        }
        for (int i = 0; i < Game_Data.current_gods.Count; i++)
        {
            var go = UseGodList[i];
            var god = go.GetComponent<god_item>();
            god.stop_anim();
        }
        for (int i = 0; i < OtherGodList.Count; i++)
        {
            var god = OtherGodList[i].GetComponent<god_pop_item>();
            god.set_mask_or_light(false);
            god.stop_anim();
        }
        set_godUI_state(true);
        isChangeGodState = false;
    }
    /// <summary>
    /// Sizes the container for count slots of god_element_width with god_element_spaceX between
    /// them, using at least four slots. With 96, 2 and a count of 5, the width is 480 + 8 = 488.
    /// With restpos it also shifts the container by half its excess width over the mask.
    /// </summary>
    private void change_grid_size(int count, bool restpos)
    {
        if (count < 4)
        {
            count = 4;
        }
        GodContaner.sizeDelta = new Vector2(god_element_width * count + (count - 1) * god_element_spaceX, 90);
        if (restpos)
        {
            GodContaner.localPosition = new Vector3((GodContaner.rect.width - GodMask.rect.width) / 2, 0);
        }
    }
    /// <summary>
    /// With changede, writes SelectGodId into the slot that held CurrentChangeGodId, swaps that
    /// slot's show prefab and rebuilds both rows. Without it, the method only leaves change state.
    /// Either way the ScrollRect is re-enabled.
    /// </summary>
    public void refresh(bool changede)
    {
        if (changede)
        {
            // If CurrentChangeGodId is in no slot, indext stays 0 and the first slot is replaced.
            int indext = 0;
            for (int j = 0; j < Game_Data.current_gods.Count; j++)
            {
                if (CurrentChangeGodId == Game_Data.current_gods[j])
                {
                    indext = j;
                    break;
                }
            }

            int last_god_type = Game_Data.current_gods[indext];
            // Type 0 is an empty slot, which has no show prefab to destroy.
            if (last_god_type > 0)
            {
                Util.DestroyPrefab("Prefabs/Game/God_Show/god_show_" + last_god_type);
            }

            Game_Data.current_gods[indext] = SelectGodId;
            Util.LoadPrefabFromResources("Prefabs/Game/God_Show/god_show_" + SelectGodId);

            init_use_god();
            init_other_god();
            setInfoState(true);
            set_godUI_state(true);
            isChangeGodState = false;
            select_indext = -1;
        }
        else
        {
            set_godUI_state(true);
            isChangeGodState = false;
        }
        var content = GodMask.GetComponent<ScrollRect>();
        content.enabled = true;
    }
    /// <summary>
    /// In change state, Back only cancels the change; otherwise it is ignored while a request is
    /// pending.
    /// </summary>
    public void back_to_op_menu()
    {
        if (isChangeGodState)
        {
            close_god_anim();
        }
        else
        {
            if (!Define.has_call_back)
            {
                return;
            }
            Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Army_Menu);
        }
    }
    public void gongfeng_click()
    {
        if (!Define.has_call_back)
        {
            return;
        }
        Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.PayTax_menu);
    }

    /// <summary>
    /// Rebuilds both rows on each activation so they match Game_Data, and starts outside change
    /// state with no pool item selected.
    /// </summary>
    void OnEnable()
    {
        textinfotip.gameObject.SetActive(false);
        init_use_god();
        init_other_god();
        setInfoState(true);
        set_godUI_state(true);
        isChangeGodState = false;
        select_indext = -1;
    }
    void setInfoState(bool state)
    {
    }

    #region
    /// <summary>
    /// Tweens pool item i over 0.2 s to first_go_x + i * (width + space), where first_go_x is the
    /// left edge plus half an item. With a width of 488, items 0 to 2 go to -196, -98 and 0.
    /// </summary>
    private void resort_gods()
    {
        float first_go_x = -GodContaner.rect.width / 2 + god_element_width / 2;
        for (int i = 0; i < OtherGodList.Count; i++)
        {
            GameObject go = OtherGodList[i];
            var pos = go.transform.DOKill();
            go.transform.DOLocalMove(new Vector3(first_go_x + god_element_width * i + god_element_spaceX * i, 0), 0.2f);
        }
    }

    #endregion

    /// <summary>
    /// Enters change state for the pool item at select_indext, so a pool item must have been
    /// clicked first. Its sprite is copied to ChangeGodImg, and the pool is hidden behind the
    /// selection mask.
    /// </summary>
    public void change_btn_click(GameObject go)
    {
        isChangeGodState = true;

        GameObject otherGodList_go = OtherGodList[select_indext];
        var god = otherGodList_go.GetComponent<god_pop_item>();
        SelectGodId = god.getId();
        ChangeGodImg.sprite = god.god.sprite;
        set_godUI_state(false);

        TutoralManager.getInstance().Next(Define.Tutoral_Type.God_Tutoral);
    }



    /// <summary>
    /// true shows the pool and hides the three select animations, the change image and the mask;
    /// false does the reverse.
    /// </summary>
    private void set_godUI_state(bool visable)
    {
        for (int i = 0; i < OtherGodList.Count; i++)
        {
            OtherGodList[i].SetActive(visable);
        }
        for (int i = 0; i < 3; i++)
        {
            GodSelectAnim[i].SetActive(!visable);
        }
        ChangeGodImg.gameObject.SetActive(!visable);
        god_select_mask.SetActive(!visable);
    }


    /// <summary>
    /// Sizes the container for the pool, plus one extra slot for the gap when add_state is true,
    /// and stores the choice for grid_move. Unlike change_grid_size, it has no minimum.
    /// </summary>
    private void grid_change(bool add_state)
    {
        GRID_CHANGER_SIZE_STATE = add_state;
        int count = OtherGodList.Count;
        if (add_state) { //需要增加一个
            count++;
        }
        GodContaner.sizeDelta = new Vector2(god_element_width * count + (count - 1) * god_element_spaceX, 90);
    }
    /// <summary>
    /// Shifts the container by half a slot, (96 + 2) / 2 = 49 with the defaults, which is half of
    /// the one-slot width change made by grid_change.
    /// </summary>
    private void grid_move()
    {
        if (GRID_CHANGER_SIZE_STATE)
        {
            GodContaner.localPosition = new Vector3(GodContaner.localPosition.x + (god_element_width + god_element_spaceX) / 2, 0);
        }
        else
        {
            GodContaner.localPosition = new Vector3(GodContaner.localPosition.x - (god_element_width + god_element_spaceX) / 2, 0);
        }
    }
    /// <summary>
    /// Uses the same layout as resort_gods but places items at once with no tween, so the following
    /// move_pos starts from known positions.
    /// </summary>
    private void reste_pos()
    {
        float first_go_x = -GodContaner.rect.width / 2 + god_element_width / 2;
        for (int i = 0; i < OtherGodList.Count; i++)
        {
            GameObject go = OtherGodList[i];
            go.transform.localPosition = new Vector3(first_go_x + god_element_width * i + god_element_spaceX * i, 0);
        }
    }
    /// <summary>
    /// Highlights the item at select_indext and opens its button, closes the other items, and moves
    /// every item after it right by one element width to open the gap.
    /// </summary>
    private void move_pos()
    {
        for (int i = 0; i < OtherGodList.Count; i++)
        {
            var god = OtherGodList[i].GetComponent<god_pop_item>();
            if (i == select_indext)
            {
                god.set_mask_or_light(true);
                god.btn_open();
            }
            else
            {
                god.set_mask_or_light(false);
                god.btn_close();
            }
            if (i > select_indext) //移动
            {
                god.move(god.transform.localPosition.x + god_element_width);
            }
        }
    }
    /// <summary>
    /// Closes the button of the item at select_indext and sets its highlight to mask_state.
    /// </summary>
    private void close_current_button(bool mask_state)
    {
        var god = OtherGodList[select_indext].GetComponent<god_pop_item>();
        god.set_mask_or_light(mask_state);
        god.btn_close();
    }
    /// <summary>
    /// Cancels change state and closes the gap in the same order god_item_click uses, leaving the
    /// chosen item highlighted.
    /// </summary>
    public void change_god_cancel()
    {
        set_godUI_state(true);
        grid_change(false);
        grid_move();
        reste_pos();
        close_current_button(true);
        isChangeGodState = false;
    }

    public void mask_click()
    {
    }
}
