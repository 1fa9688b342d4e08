/*
 * Drives one farm plot: it draws the plot from its entry in Game_Data.fields, counts down to
 * harvest each frame, and turns clicks into unlocking, seeding, speeding up and harvesting. Each
 * click path either changes the shared field entry directly when Define.is_console_mode is set, or
 * sends a request and applies the change in the reply callback. Every request here goes through
 * the global Define.has_call_back gate: the sender clears it and starts the timeout timer, and the
 * callback sets it again and stops the timer. After a state change refershField redraws the plot,
 * and its kSpeedUp and kHarvest cases switch the per-frame countdown on or off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class field_item : MonoBehaviour {
    // inspector参数
    public Image bg;
    public Text clock;
    public Image indext;
    public Image itemImg;
    public Text name;
    public Text buttonName;
    public GameObject LockObj;
    public GameObject ButtonObj;
    public Image BtnImg;
    public Sprite green;
    public Sprite yellow;
    /// <summary>
    /// Shown only for a ripe plot; refershField hides it at the start of every redraw.
    /// </summary>
    public GameObject red_tip;

    /// <summary>
    /// Zero-based index into Game_Data.fields and Red_Dot.can_harvest; requests send it as LandId
    /// field_id + 1, so field 0 is land 1.
    /// </summary>
    [HideInInspector]
    public int field_id;

    /// <summary>
    /// Care animations; clicking any of them hides it and ripens the crop at once through
    /// speed_up_time.
    /// </summary>
    public UGUISpriteAnimation chucaoAnim;
    public UGUISpriteAnimation shifeiAnim;
    public UGUISpriteAnimation jiaoshuiAnim;

    // 是否是计时状态
    bool state_timer = false;
    Define.Seed_state seed_state;
    /// <summary>
    /// Seed chosen in the seed bag, kept here because the seeding request and SeedingCallback run
    /// later and both read it.
    /// </summary>
    [HideInInspector]
    public int seed_select_id;
    /// <summary>
    /// Unlock price set by unlock_field_dialog and read again by sure and OpenLandCallback, so the
    /// dialog must run before either; for unlock counts outside 2 to 5 it keeps its last value, 0
    /// at first.
    /// </summary>
    int cost_diamond;

    /// <summary>
    /// Set by dealHarvest when a soldier entry is parsed; the local harvest branch then shows the
    /// soldier popup instead of the item list.
    /// </summary>
    bool harvest_soldier;
    /// <summary>
    /// One entry per harvest type, since Dictionary.Add throws on a repeated key; for gold and exp
    /// the value is an amount, for totem and resources the popup code reads it as an id.
    /// </summary>
    Dictionary<Define.Harvest_Type, int> harvest_list = new Dictionary<Define.Harvest_Type, int>();
    List<int> totem_harvest_list = new List<int>();
    List<int> resource_harvest_list = new List<int>();

    // Use this for initialization
    void Awake() {
        // Click handlers are bound once when the component wakes: the seed icon and each of the
        // three care animations.
        MyButton.Get(itemImg.gameObject).onClick = seed_click;
        MyButton.Get(chucaoAnim.gameObject).onClick = chucao_anim_click;
        MyButton.Get(shifeiAnim.gameObject).onClick = shifei_anim_click;
        MyButton.Get(jiaoshuiAnim.gameObject).onClick = jiaoshui_anim_click;
        Common.setButtonEventListener(chucaoAnim.gameObject);
        Common.setButtonEventListener(shifeiAnim.gameObject);
        Common.setButtonEventListener(jiaoshuiAnim.gameObject);
        Common.setButtonEventListener(itemImg.gameObject);
        name.gameObject.SetActive(true);
    }
    void Start() {
    }

    // 是否允许开始计时
    public void start_time(bool state) {
        state_timer = state;
    }
    // 每帧更新
    void Update() {
        // Does nothing until start_time(true) is called, which refershField does only for
        // kSpeedUp.
        if (state_timer == false) {
            return;
        }
        else {
            // Remaining time is recomputed from the wall clock every frame, so setting
            // harvest_time to now, as speed_up_time does, ends the countdown on the next frame.
            TimeSpan timespan = Game_Data.fields[field_id].harvest_time - System.DateTime.Now;
            if (timespan <= TimeSpan.Zero) //小于等于0 收获时间到了
            {
                // When the field tutorial is waiting at step 6, ripening moves it on to the next
                // step.
                if (TutoralManager.getInstance().current_type == Define.Tutoral_Type.FieldTutoral) {
                    if (TutoralManager.getInstance().currentStep == 6) {
                        TutoralManager.getInstance().Next(Define.Tutoral_Type.FieldTutoral);
                    }
                }
                // refershField's kHarvest case calls start_time(false), so this branch runs once
                // per ripening rather than every frame.
                Game_Data.fields[field_id].state = Define.Field_state.kHarvest;
                refershField();
            }
            else {
                string time_text = timespan.ToString();
                // For spans under a day TimeSpan.ToString gives hh:mm:ss, then fractional seconds
                // when there are any; the first eight characters keep hh:mm:ss, so
                // 01:23:45.6789012 shows as 01:23:45.
                clock.text = time_text.Substring(0, 8);
            }
        }
    }
    /// <summary>
    /// Main button handler: it advances the field tutorial, then acts on the plot's current state;
    /// a state with no branch here, such as kShifei, gets only the tutorial call.
    /// </summary>
    public void onClickCallBack() {
        TutoralManager.getInstance().Next(Define.Tutoral_Type.FieldTutoral);
        if (Game_Data.fields[field_id].state == Define.Field_state.kLocked) {
            // Only the plot whose index equals FiedUnlockCount can be bought, so plots open in
            // order: with 3 open, field 3 is offered and any higher field only shows the tip.
            if (field_id == Game_Data.FiedUnlockCount) {
                unlock_field_dialog();
            }
            else {
                string t = Language_manager.get_value(Define.string_type.Tip, "filed_unlock");
                Common.tip(t);
            }
            return;
        }
        else if (Game_Data.fields[field_id].state == Define.Field_state.kOpenSpace) {
            // Opening ground is a local state change with no request.
            Game_Data.fields[field_id].state = Define.Field_state.kSeed;
            refershField();
            return;
        }

        else if (Game_Data.fields[field_id].state == Define.Field_state.kSeed) {
            Seed_bag_popmenu_manager seed_mngr = Define.UI_Root_mngr.open_popmenu_and_get_manager<Seed_bag_popmenu_manager>(Define.UI_popmenu.seed_bag_popmenu, true);
            // Plain assignment replaces any earlier handler on the seed bag, so the chosen seed is
            // delivered to this plot's select_seed_callback.
            seed_mngr.OnSelectClick = null;
            seed_mngr.OnSelectClick = select_seed_callback;
        }
        else if (Game_Data.fields[field_id].state == Define.Field_state.kWeed) {
            // Weeding and watering only redraw the plot.
            refershField();
        }
        else if (Game_Data.fields[field_id].state == Define.Field_state.kWatering) {
            refershField();
        }
        else if (Game_Data.fields[field_id].state == Define.Field_state.kSpeedUp) {
            speed_tip();
        }
        else if (Game_Data.fields[field_id].state == Define.Field_state.kHarvest) {
            // With Define.is_console_mode set the reward popup is built locally from harvest_list;
            // otherwise the harvest goes to the server and HarvestCallback shows the result.
            if (Define.is_console_mode) {
                Plant_Data data = Base_Data.plant[Game_Data.fields[field_id].seed_id];
                harvest(data.harvest);

                if (harvest_soldier) {
                    // The soldier popup always shows hero icon 1 and creature 1's localized name.
                    Tip_popmenu tip_mngr = Define.UI_Root_mngr.open_popmenu_and_get_manager<Tip_popmenu>(Define.UI_popmenu.Tip_popmenu, true);
                    tip_mngr.init_soldier("获得初级兵");
                    tip_mngr.soldierImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_HERO, 1);
                    tip_mngr.solddierFrameImg.sprite = Preload.getInstance().get_hero_ui_element_sprite("frame_0");
                    tip_mngr.soldierText.text = Language_manager.get_value(Define.string_type.Creature, Base_Data.creature[1].name_key);

                    // Confirming and closing the popup both reset the plot through
                    // harvest_callback.
                    tip_mngr.sure_click = harvest_callback;
                    tip_mngr.exit_click = harvest_callback;
                }
                else {
                    // count sizes the popup's slots; seq fills them in key order and advances only
                    // for keys that draw a slot, so a soldier key leaves no gap.
                    int count = harvest_list.Count;
                    Tip_popmenu tip_mngr = Define.UI_Root_mngr.open_popmenu_and_get_manager<Tip_popmenu>(Define.UI_popmenu.Tip_popmenu, true);
                    string message = Language_manager.get_value(Define.string_type.Tip, "harvest");
                    tip_mngr.init_harvest(message, count);
                    int seq = 0;
                    foreach (Define.Harvest_Type key in harvest_list.Keys) {
                        switch (key) {
                            case Define.Harvest_Type.GOLD:
                                tip_mngr.harvest_text_list[seq].text = Language_manager.get_value(Define.string_type.Tip, "gold") + "x" + harvest_list[key];
                                tip_mngr.harvest_item_icon_list[seq].sprite = Preload.getInstance().GoldSprite;
                                seq++;
                                break;
                            case Define.Harvest_Type.EXP:
                                tip_mngr.harvest_text_list[seq].text = Language_manager.get_value(Define.string_type.Tip, "diamond") + "x" + harvest_list[key];
                                tip_mngr.harvest_item_icon_list[seq].sprite = Preload.getInstance().ExpSprite;
                                seq++;
                                break;
                            case Define.Harvest_Type.SOLDIER:
                                break;
                            case Define.Harvest_Type.TOTEM:
                                // For totems and resources the dictionary value is used as an id
                                // and the shown count is fixed at 1.
                                int totem_id = harvest_list[key];
                                string totem_name = Language_manager.get_value(Define.string_type.Item, "name_" + Base_Data.totem[totem_id].name_key);
                                tip_mngr.harvest_text_list[seq].text = totem_name + "x" + 1;
                                tip_mngr.harvest_item_icon_list[seq].sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM, Base_Data.totem[totem_id].icon_index);
                                seq++;
                                break;
                            case Define.Harvest_Type.RESOURCES:
                                int resource_id = harvest_list[key];
                                string resource_name = Language_manager.get_value(Define.string_type.Item, "name_" + Base_Data.material[resource_id].name_key);
                                tip_mngr.harvest_text_list[seq].text = resource_name + "x" + 1;
                                tip_mngr.harvest_item_icon_list[seq].sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_MATERIAL, Base_Data.totem[resource_id].icon_index);
                                seq++;
                                break;
                        }
                    }
                    tip_mngr.sure_click = harvest_callback;
                    tip_mngr.exit_click = harvest_callback;
                }
            }
            else {
                apply_harvest();
            }
        }
    }
    void apply_harvest() {
        delay_apply_harvest();
    }
    /// <summary>
    /// Hands the server's MSG text to the field menu's harvest display, resets the plot through
    /// harvest_callback, then reopens the request gate.
    /// </summary>
    void HarvestCallback(ActionResult actionResult) {
        string harvest = actionResult["MSG"].ToString();
        Field_menu_manager fmngr = Define.UI_Root_mngr.get_current_menu_manager<Field_menu_manager>();
        fmngr.harvest_manager.init(harvest, false);

        harvest_callback();
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }
    void delay_apply_harvest() {
        // While another request awaits its reply this retries every 0.1 s; CancelInvoke first
        // keeps at most one retry pending, so repeated clicks do not queue several requests.
        if (Define.has_call_back == false) {
            CancelInvoke("delay_apply_harvest");
            Invoke("delay_apply_harvest", 0.1f);
            return;
        }
        ActionParam ap = new ActionParam();
        ap["LandId"] = field_id + 1;
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1028, HarvestCallback, ap, true);

        // Cleared only after Send and set again in the callback; the other request paths check
        // this flag before sending.
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }
    /// <summary>
    /// Returns the plot to an empty, seedable state: seed and phase back to 0 and the harvest red
    /// dot cleared, then redraws.
    /// </summary>
    void harvest_callback() {
        Game_Data.fields[field_id].state = Define.Field_state.kSeed;
        Game_Data.fields[field_id].seed_id = 0;
        Game_Data.fields[field_id].phase = 0;
        Red_Dot.can_harvest[field_id] = false;
        refershField();
    }

    void select_seed_callback(int id) {
        // Unlike the harvest and speed-up paths, a seed chosen while a request is pending is
        // dropped rather than retried.
        if (Define.has_call_back == false) {
            return;
        }
        seed_select_id = id;
        if (Define.is_console_mode) {
            Game_Data.fields[field_id].seed_id = id;
            Game_Data.fields[field_id].state = Define.Field_state.kSpeedUp;
            // grow_time is read as whole hours: a grow_time of 2 gives a two-hour TimeSpan and a
            // harvest_time two hours from now.
            int need_time = Base_Data.plant[seed_select_id].grow_time;
            int hour = need_time;
            int minite = 0;
            Game_Data.fields[field_id].need_growing_time = new TimeSpan(hour, minite, 0);
            Game_Data.fields[field_id].harvest_time = System.DateTime.Now + Game_Data.fields[field_id].need_growing_time;
            refershField();
        }
        else {
            // Outside local mode the growing state is applied only in SeedingCallback once the
            // server answers.
            apply_seeding();
        }
    }
    void unlock_field_dialog() {
        Tip_popmenu tip = Define.UI_Root_mngr.open_popmenu_and_get_manager<Tip_popmenu>(Define.UI_popmenu.Tip_popmenu, true);
        int field_count_unclock = Game_Data.FiedUnlockCount;
        // The price depends on how many plots are already open: 2 open costs 10 diamonds, 3 costs
        // 200, 4 costs 500 and 5 costs 1000.
        if (field_count_unclock == 2) cost_diamond = 10;
        if (field_count_unclock == 3) cost_diamond = 200;
        if (field_count_unclock == 4) cost_diamond = 500;
        if (field_count_unclock == 5) cost_diamond = 1000;

        // The price line is the localized cost prefix, the number, then the localized diamond
        // word.
        string cost_text = Language_manager.get_value(Define.string_type.Tip, "filed_unlock_cost") + this.cost_diamond + Language_manager.get_value(Define.string_type.Tip, "diamond");
        string message = Language_manager.get_value(Define.string_type.Tip, "filed_unlock2");
        tip.init(message, cost_text);
        tip.sure_click = null;
        tip.sure_click = sure;
    }
    void sure() {
        // The balance is only checked here, and spending down to exactly 0 is allowed; diamonds
        // are deducted in OpenLandCallback after the reply.
        if (Game_Data.tribe.diamond - cost_diamond >= 0) {
            apply_OpenLand();
        }
        else {
            string text = Language_manager.get_value(Define.string_type.Tip, "notenough_diamond");
            Common.tip(text);
        }
    }
    void apply_OpenLand() {
        // A pending request makes this return without retrying, so the player has to confirm
        // again.
        if (Define.has_call_back == false) {
            return;
        }
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        // No land id is sent with this request; OpenLandCallback applies the result to this plot.
        Net.Instance.Send(1026, OpenLandCallback, null, true);

        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }
    void OpenLandCallback(ActionResult actionResult) {
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();

        Game_Data.tribe.diamond -= cost_diamond;
        Define.UI_Root_mngr.refresh_date();
        // Raising the count makes the plot whose index equals the new count the next one
        // onClickCallBack will offer.
        Game_Data.FiedUnlockCount++;
        Game_Data.fields[field_id].state = Define.Field_state.kSeed;
        refershField();
    }
    void apply_seeding() {
        delay_apply_seeding();
    }
    void delay_apply_seeding() {
        if (Define.has_call_back == false) {
            CancelInvoke("delay_apply_seeding");
            Invoke("delay_apply_seeding", 0.1f);
            return;
        }
        ActionParam ap = new ActionParam();
        ap["LandId"] = field_id + 1;
        ap["SeedId"] = seed_select_id;
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1027, SeedingCallback, ap, true);

        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }
    /// <summary>
    /// Applies the same growing state as the local branch of select_seed_callback, plus phase 0 and
    /// the first growth icon, icon_list[0].
    /// </summary>
    void SeedingCallback(ActionResult actionResult) {

        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
        Game_Data.fields[field_id].seed_id = seed_select_id;
        Game_Data.fields[field_id].state = Define.Field_state.kSpeedUp;
        int need_time = Base_Data.plant[seed_select_id].grow_time;
        int hour = need_time;
        int minite = 0;
        Game_Data.fields[field_id].need_growing_time = new TimeSpan(hour, minite, 0);
        Game_Data.fields[field_id].harvest_time = System.DateTime.Now + Game_Data.fields[field_id].need_growing_time;
        Game_Data.fields[field_id].phase = 0;
        itemImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SEED, Base_Data.plant[seed_select_id].icon_list[Game_Data.fields[field_id].phase]);
        refershField();

        Audio_manager.Ins().play_ui_button_sound();

    }

    /// <summary>
    /// Quotes the speed-up price: remaining minutes are truncated to an int, divided by 5 and
    /// rounded, with a floor of 1. For 47.9 minutes left, 47 / 5 = 9.4 gives 9; for 2 minutes, 0.4
    /// rounds to 0 and is raised to 1.
    /// </summary>
    public void speed_tip() {
        double remain_minutes = (Game_Data.fields[field_id].harvest_time - System.DateTime.Now).TotalMinutes;
        int cost = Mathf.RoundToInt((int)remain_minutes / 5f);
        if (cost < 1) {
            cost = 1;
        }
        Tip_popmenu tip = Define.UI_Root_mngr.open_popmenu_and_get_manager<Tip_popmenu>(Define.UI_popmenu.Tip_popmenu, true);
        string message = Language_manager.get_value(Define.string_type.Tip, "seed_speedup_cost") + cost + Language_manager.get_value(Define.string_type.Tip, "diamond");
        string title = Language_manager.get_value(Define.string_type.Tip, "seed_sppedup");
        tip.init(title, message);
        tip.sure_click = null;
        // Confirming runs speed_callback, which works out the price again from the clock at that
        // moment before checking the balance.
        tip.sure_click = speed_callback;
    }
    void apply_speedup() {
        delay_apply_speedup();
    }
    void delay_apply_speedup() {
        if (Define.has_call_back == false) {
            CancelInvoke("delay_apply_speedup");
            Invoke("delay_apply_speedup", 0.1f);
            return;
        }
        ActionParam ap = new ActionParam();
        ap["LandId"] = field_id + 1;
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1088, SeedSpeedUpCallback, ap, true);

        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
        Common.log("请求加速" + (field_id + 1));
    }

    /// <summary>
    /// The price has to be computed before harvest_time is set to now; afterwards the remaining
    /// time would be zero and the cost would always fall to the floor of 1.
    /// </summary>
    void SeedSpeedUpCallback(ActionResult reslut) {
        double remain_minutes = (Game_Data.fields[field_id].harvest_time - System.DateTime.Now).TotalMinutes;
        int cost = Mathf.RoundToInt((int)remain_minutes / 5f);
        if (cost < 1) {
            cost = 1;
        }
        Game_Data.fields[field_id].harvest_time = System.DateTime.Now;
        Game_Data.fields[field_id].state = Define.Field_state.kHarvest;
        // Phase 3 matches the ripe icon, icon_list[3], that refershField draws for kHarvest.
        Game_Data.fields[field_id].phase = 3;

        // Diamonds are deducted locally using the price just computed, and the top bar is
        // refreshed to show the new balance.
        Game_Data.tribe.diamond -= cost;
        Define.UI_Root_mngr.refresh_date();
        state_timer = false;
        refershField();

        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
        Common.log("最终花费钻石" + cost);
        TutoralManager.getInstance().Next(Define.Tutoral_Type.FieldTutoral);
    }
    void speed_callback() {
        //根据剩余时间计算费用
        double remain_minutes = (Game_Data.fields[field_id].harvest_time - System.DateTime.Now).TotalMinutes;

        int cost = Mathf.RoundToInt((int)remain_minutes / 5f);
        if (cost < 1) {
            cost = 1;
        }
        // Only checks the balance; the deduction happens in SeedSpeedUpCallback.
        if (Game_Data.tribe.diamond - cost >= 0) {
            apply_speedup();
        }
        else {
            string text = Language_manager.get_value(Define.string_type.Tip, "notenough_diamond");
            Common.tip(text);
        }
    }
    /// <summary>
    /// Redraws the plot from its shared field entry. The button sprite is reset to green and the
    /// red dot hidden first, so only the kSpeedUp and kHarvest cases turn them yellow or red again.
    /// </summary>
    public void refershField() {
        Define.UI_Root_mngr.home_mngr.char_mngr.refresh_carrot(field_id);
        BtnImg.sprite = green;
        red_tip.SetActive(false);


        switch (Game_Data.fields[field_id].state) {
            case Define.Field_state.kLocked:
                start_time(false);
                clock.text = string.Empty;
                itemImg.gameObject.SetActive(false);
                LockObj.SetActive(true);
                buttonName.text = Language_manager.get_value(Define.string_type.Ui, "field_locked");
                name.text = string.Empty;
                break;
            // Open ground leaves the item image and the countdown as they were.
            case Define.Field_state.kOpenSpace:
                clock.text = string.Empty;
                LockObj.SetActive(false);
                buttonName.text = Language_manager.get_value(Define.string_type.Ui, "field_kaiken");
                name.text = string.Empty;
                break;
            case Define.Field_state.kSeed:
                itemImg.gameObject.SetActive(false);
                LockObj.SetActive(false);
                clock.text = string.Empty;
                start_time(false);
                buttonName.text = Language_manager.get_value(Define.string_type.Ui, "field_bozhong");
                // All three care animations are hidden while the plot is empty.
                chucaoAnim.gameObject.SetActive(false);
                shifeiAnim.gameObject.SetActive(false);
                jiaoshuiAnim.gameObject.SetActive(false);
                name.text = string.Empty;
                break;
            // The care states only relabel the button.
            case Define.Field_state.kWeed:
                buttonName.text = Language_manager.get_value(Define.string_type.Ui, "field_chucao");
                break;
            case Define.Field_state.kWatering:
                buttonName.text = Language_manager.get_value(Define.string_type.Ui, "field_jiaoshui");
                break;
            case Define.Field_state.kShifei:
                buttonName.text = Language_manager.get_value(Define.string_type.Ui, "field_shifei");
                break;
            case Define.Field_state.kSpeedUp:

                BtnImg.sprite = yellow;
                itemImg.gameObject.SetActive(true);

                buttonName.text = Language_manager.get_value(Define.string_type.Ui, "field_speed");
                // Turns on the per-frame countdown in Update.
                start_time(true);
                string seed_name = Base_Data.plant[Game_Data.fields[field_id].seed_id].name_key;
                name.text = Language_manager.get_value(Define.string_type.Item, "name_" + seed_name) + Language_manager.get_value(Define.string_type.Tip, "seed");
                break;
            // A ripe plot stops the countdown and shows a fixed 00:00:00.
            case Define.Field_state.kHarvest:
                BtnImg.sprite = yellow;
                red_tip.SetActive(true);

                start_time(false);
                clock.text = "00:00:00";
                itemImg.gameObject.SetActive(true);
                // The ripe seed icon is read from the plant's icon_list[3], as the friend plot
                // does.
                itemImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SEED, Base_Data.plant[Game_Data.fields[field_id].seed_id].icon_list[3]);
                buttonName.text = Language_manager.get_value(Define.string_type.Ui, "field_shouhuo");
                string seed_harvest_name = Base_Data.plant[Game_Data.fields[field_id].seed_id].name_key;
                name.text = Language_manager.get_value(Define.string_type.Item, "name_" + seed_harvest_name) + Language_manager.get_value(Define.string_type.Tip, "fanshu");
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Each care animation click hides that animation and makes the crop ripe at once, with no
    /// request or cost.
    /// </summary>
    public void chucao_anim_click(GameObject go) {
        chucaoAnim.gameObject.SetActive(false);
        speed_up_time();
    }
    public void shifei_anim_click(GameObject go) {
        shifeiAnim.gameObject.SetActive(false);
        speed_up_time();
    }
    public void jiaoshui_anim_click(GameObject go) {
        jiaoshuiAnim.gameObject.SetActive(false);
        speed_up_time();
    }

    public void seed_click(GameObject go) {
        if (Game_Data.fields[field_id].state == Define.Field_state.kHarvest) {
        }
    }
    void speed_up_time() {
        // Only the harvest time changes; the switch to kHarvest is left to Update, so it takes
        // effect only while the countdown runs.
        Game_Data.fields[field_id].harvest_time = System.DateTime.Now;
    }
    #region 收获
    void harvest(string s) {
    }
    /// <summary>
    /// Parses one reward entry of the form type_value, where type is the int value of a
    /// Harvest_Type. Gold and exp store value as an amount, a soldier sets harvest_soldier, and
    /// resources or totems keep only the id before the first '-', so 12-3 yields 12. Other types
    /// are ignored; non-numeric parts make int.Parse throw, and a second gold or exp entry makes
    /// Dictionary.Add throw.
    /// </summary>
    void dealHarvest(string harStr) {
        string[] har = harStr.Split('_');
        int type = int.Parse(har[0]);
        switch (type) {
            case (int)Define.Harvest_Type.GOLD:
                int gold = int.Parse(har[1]);
                harvest_list.Add(Define.Harvest_Type.GOLD, gold);
                break;
            case (int)Define.Harvest_Type.EXP:
                int exp = int.Parse(har[1]);
                harvest_list.Add(Define.Harvest_Type.EXP, exp);
                break;
            case (int)Define.Harvest_Type.SOLDIER:
                harvest_soldier = true;
                break;
            case (int)Define.Harvest_Type.RESOURCES:
                string[] resource = har[1].Split('-');
                int item_id = int.Parse(resource[0]);
                resource_harvest_list.Add(item_id);
                break;
            case (int)Define.Harvest_Type.TOTEM:
                string[] totem = har[1].Split('-');
                int totem_id = int.Parse(totem[0]);
                totem_harvest_list.Add(totem_id);
                break;
        }
    }
    #endregion
}
