/// <summary>
/// Adventure screen controller. Many buttons send one server request at a time:
/// Define.has_call_back is set false right after Net.Instance.Send and set true again in the
/// callback, alongside the TimeOutManager timer. Handlers that check it do nothing while a reply is
/// pending.
/// </summary>
public class RiskMenu : UnityEngine.MonoBehaviour {
    public UnityEngine.UI.Text current_map_name_text;
    public UnityEngine.UI.Text nomal_btn_Text;
    public UnityEngine.GameObject nomalBtnObj;
    public UnityEngine.GameObject ChatPanl;
    public UnityEngine.UI.Image ChatPanlMask;
    private UnityEngine.GameObject TextObj;
    private bool isFinishingEditing;
    private float World_Chat_Contaner_Height;
    private int current_chat_type;
    public UnityEngine.UI.InputField input;
    public UnityEngine.RectTransform TextContaner;
    public UnityEngine.RectTransform TextContanerMask;
    public UnityEngine.UI.Image ChatSeachExpImg;
    public UnityEngine.UI.Text ChatSeachExpText;
    public UnityEngine.UI.Text ChatSearchTimeText;
    public UnityEngine.UI.Image terrian_map;
    public UnityEngine.UI.Image SeachExpImg;
    public UnityEngine.UI.Text SeachExpText;
    public UnityEngine.UI.Button BossBtn;
    public UnityEngine.GameObject BossBtnEffect;
    public UnityEngine.GameObject BossBtnTutoralEffect;
    public UnityEngine.UI.Button NextLevelBtn;
    public UnityEngine.Transform SelectAnim;
    public UnityEngine.UI.Text SearchTimeText;
    public UnityEngine.UI.Image bossbtn_img;
    public UnityEngine.Sprite bossbtn_nomal_sprite;
    public UnityEngine.Sprite bossbtn_unenable_sprite;
    private bool boss_click_enable;
    public UnityEngine.UI.Text GoldCountText;
    public UnityEngine.UI.Text ExpCountText;
    public UnityEngine.GameObject upgrade_tip;
    public UnityEngine.GameObject bag_tip;
    private int saodang_count;
    private int riad_cost;
    public System.Collections.Generic.List<UnityEngine.GameObject> nomal_btnList = new System.Collections.Generic.List<UnityEngine.GameObject>();
    public System.Collections.Generic.List<UnityEngine.UI.Text> nomal_btn_text_List = new System.Collections.Generic.List<UnityEngine.UI.Text>();
    public System.Collections.Generic.List<UnityEngine.Sprite> nomal_btn_spriteList = new System.Collections.Generic.List<UnityEngine.Sprite>();
    private bool NOMAL_BTN_LIST_OPENSTATE;
    private string backUpString = "输入聊天内容...";
    private string input_info = string.Empty;
    private System.Collections.Generic.List<UnityEngine.GameObject> world_chat_list = new System.Collections.Generic.List<UnityEngine.GameObject>();
    private float TextFontSize = 28f;
    public System.Collections.Generic.List<UnityEngine.GameObject> chat_togo_light_list = new System.Collections.Generic.List<UnityEngine.GameObject>();
    public System.Collections.Generic.List<UnityEngine.GameObject> chat_togo_dark_list = new System.Collections.Generic.List<UnityEngine.GameObject>();
    public System.Collections.Generic.List<UnityEngine.Sprite> terrian_list = new System.Collections.Generic.List<UnityEngine.Sprite>();
    public System.Collections.Generic.List<UnityEngine.UI.Button> minMapBtnList = new System.Collections.Generic.List<UnityEngine.UI.Button>();
    private float SeachPercent;
    private bool SeachStateEnd;
    private bool is_init = true;
    private int currentMinMapId = 1;
    private int currentNomalId = 1;
    private UnityEngine.Color[] _color = new UnityEngine.Color[]{Common.set_color_by_int(255, 255, 200, 255), Common.set_color_by_int(255, 200, 0, 255), Common.set_color_by_int(200, 200, 200, 255)};
    /// <summary>
    /// Runs with is_init still true, so nomal_btn_click takes its first-time branch. That branch
    /// keeps the stored map and stage and asks the server for their data, instead of jumping to the
    /// furthest unlocked stage.
    /// </summary>
    private void Awake() {
        SydaVelTalking.SetPlayerNameAndID(Game_Data.tribe.name);
        // The stored difficulty counts from 1, but button ids and the per-difficulty arrays count
        // from 0.
        int a = Game_Data.current_map_area.difficulty - 1;
        nomal_btn_click(a);
        // Cleared only after the first nomal_btn_click. From now on, picking a difficulty moves to
        // that difficulty's furthest stage.
        is_init = false;
        BossBtnEffect.SetActive(false);
    }
    private void OnEnable() {
        update_exp();
        // Cancels any pending call before scheduling a new one. Enabling the screen several times
        // quickly still runs delay only once.
        base.CancelInvoke("delay");
        // The tutorial checks run one short moment after enabling, not inside OnEnable itself.
        base.Invoke("delay", 0.05f);
        resetMinMap();
        setTutorEffect();
        Common.log("Test");
    }
    private void resetMinMap() {
        // Terrain ids in the table count from 1; terrian_list counts from 0.
        int a = Base_Data.map_area[Game_Data.current_map_area.main_index][Game_Data.current_map_area.stage_index][Game_Data.current_map_area.difficulty].terrain - 1;
        terrian_map.sprite = terrian_list[a];
        upgrade_tip.SetActive(Red_Dot.can_hero_strengthen);
        bag_tip.SetActive(Red_Dot.has_new_item);
    }
    private void setTutorEffect() {
        // The boss-button hint shows only while the first difficulty's unlock level is 25 or lower
        // and no tutorial is running.
        if (Game_Data.CurrentUnlockLevel[0] > 25) {
            setEnableTutoralEffect(false);
        } else if (TutoralManager.getInstance().current_type != Define.Tutoral_Type.Null) {
            setEnableTutoralEffect(false);
        } else {
            setEnableTutoralEffect(true);
        }
    }
    /// <summary>
    /// Each block starts a feature tutorial when its menu is unlocked but its tutorial has not been
    /// shown. The blocks are independent, so several tutorials can be started in one call.
    /// </summary>
    private void delay() {
        if (Common.get_menu_state(Define.UI_submenu.pvp_main_menu) && !TutoralManager.getInstance().get_tutoral_state(Define.Tutoral_Type.Pvp_Tutoral)) {
            Define.UI_Root_mngr.set_main_menu_state();
            TutoralManager.getInstance().show_tutoral_bytype(Define.Tutoral_Type.Pvp_Tutoral);
            setEnableTutoralEffect(false);
        }
        if (Common.get_menu_state(Define.UI_submenu.Fish_menu) && !TutoralManager.getInstance().get_tutoral_state(Define.Tutoral_Type.FishingTutoral)) {
            Define.UI_Root_mngr.set_main_menu_state();
            TutoralManager.getInstance().show_tutoral_bytype(Define.Tutoral_Type.FishingTutoral);
            setEnableTutoralEffect(false);
        }
        if (Common.get_menu_state(Define.UI_submenu.Gods_Menu) && !TutoralManager.getInstance().get_tutoral_state(Define.Tutoral_Type.God_Tutoral)) {
            Define.UI_Root_mngr.close_all_popmenus();
            TutoralManager.getInstance().show_tutoral_bytype(Define.Tutoral_Type.God_Tutoral);
            setEnableTutoralEffect(false);
        }
        if (Common.get_menu_state(Define.UI_submenu.Totem_Hecheng_menu) && !TutoralManager.getInstance().get_tutoral_state(Define.Tutoral_Type.Totem_Tutoral)) {
            TutoralManager.getInstance().show_tutoral_bytype(Define.Tutoral_Type.Totem_Tutoral);
            setEnableTutoralEffect(false);
        }
        if (Common.get_menu_state(Define.UI_submenu.Field_Menu) && !TutoralManager.getInstance().get_tutoral_state(Define.Tutoral_Type.FieldTutoral)) {
            Define.UI_Root_mngr.set_main_menu_state();
            TutoralManager.getInstance().show_tutoral_bytype(Define.Tutoral_Type.FieldTutoral);
            setEnableTutoralEffect(false);
        }
    }
    public void SelectMap_OnClick() {
        close_nomal_btn_list();
        if (Define.UI_Root_mngr.is_loading_map()) {
            return;
        }
        if (Define.UI_Root_mngr.battle_mngr.combat_mngr.is_boss_mode()) {
            return;
        }
        if (!Define.has_call_back) {
            return;
        }
        Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<map_select_menu_manager>(Define.UI_submenu.map_select_menu, false, false);
    }
    public void Bag_OnClick() {
        close_nomal_btn_list();
        if (!Define.has_call_back) {
            return;
        }
        if (Define.UI_Root_mngr.is_loading_map()) {
            return;
        }
        if (Define.UI_Root_mngr.battle_mngr.combat_mngr.is_boss_mode()) {
            return;
        }
        if (!Common.get_menu_state(Define.UI_submenu.Bag_menu)) {
            string a = "3-1" + Language_manager.get_value(Define.string_type.Tip, "unlock");
            Common.tip(a);
            return;
        }
        Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<map_select_menu_manager>(Define.UI_submenu.Bag_menu, false, false);
    }
    public void Raids_OnClick() {
        close_nomal_btn_list();
        if (Define.UI_Root_mngr.is_loading_map()) {
            return;
        }
        if (Define.UI_Root_mngr.battle_mngr.combat_mngr.is_boss_mode()) {
            return;
        }
        apply_to_raidinfo();
    }
    private void apply_to_raidinfo() {
        if (!Define.has_call_back) {
            return;
        }
        // Asks the server how many raids have been used. The reply's MSG field holds that count as
        // a decimal string.
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1067, new System.Action<ActionResult>(GetStrikeInfoCallClick), null, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }
    private void GetStrikeInfoCallClick(ActionResult actionResult) {
        string a = actionResult["MSG"].ToString();
        // int.Parse throws if MSG is not a plain integer.
        saodang_count = int.Parse(a);
        int b = Base_Data.riadData.Count;
        // Raids are allowed only while the used count is below the number of raid table entries.
        if (saodang_count < b) {
            // Reads the cost from the entry keyed one past the used count.
            Riad_Data c = Base_Data.riadData[saodang_count + 1];
            riad_cost = c.Cost;
            Tip_popmenu d = Define.UI_Root_mngr.open_popmenu_and_get_manager<Tip_popmenu>(Define.UI_popmenu.Tip_popmenu, true);
            string e = Language_manager.get_value(Define.string_type.Tip, "riad_info") + riad_cost;
            string f = Language_manager.get_value(Define.string_type.Tip, "riad_title");
            d.init(f, e);
            // The plain assignment on the next line replaces every handler on sure_click, so the
            // popup ends up with exactly this one.
            d.sure_click -= new Tip_popmenu.sureDelegate(tip_sure_click);
            d.sure_click = new Tip_popmenu.sureDelegate(tip_sure_click);
            Define.has_call_back = true;
            TimeOutManager.getInstance().stop_timer();
        } else {
            string g = Language_manager.get_value(Define.string_type.Tip, "riad_maxcount");
            Common.tip(g + b);
            Define.has_call_back = true;
            TimeOutManager.getInstance().stop_timer();
        }
    }
    private void tip_sure_click() {
        // The diamond check happens on the client before the raid request is sent. The diamonds
        // are actually taken in StrikeRewardCallback.
        if (Game_Data.tribe.diamond - riad_cost >= 0) {
            apply_to_raid();
        } else {
            string a = Language_manager.get_value(Define.string_type.Tip, "notenough_diamond");
            Common.tip(a);
        }
    }
    /// <summary>
    /// If a request is still pending, retry every 0.1 s until it finishes, then send.
    /// </summary>
    private void apply_to_raid() {
        if (!Define.has_call_back) {
            base.Invoke("delay_apply_raid", 0.1f);
            return;
        }
        delay_apply_raid();
    }
    private void delay_apply_raid() {
        if (!Define.has_call_back) {
            // Cancels first so that at most one retry is ever queued.
            base.CancelInvoke("delay_apply_raid");
            base.Invoke("delay_apply_raid", 0.1f);
            return;
        }
        ActionParam a = new ActionParam();
        a["BigLevel"] = (object)Game_Data.current_map_area.main_index;
        a["SmallLevel"] = (object)Game_Data.current_map_area.stage_index;
        a["Difficulty"] = (object)Game_Data.current_map_area.difficulty;
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        // Sends the current map, stage and difficulty as the raid target.
        Net.Instance.Send(1066, new System.Action<ActionResult>(StrikeRewardCallback), a, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }
    private void StrikeRewardCallback(ActionResult actionResult) {
        string a = actionResult["MSG"].ToString();
        Riad_popmenu b = Define.UI_Root_mngr.open_popmenu_and_get_manager<Riad_popmenu>(Define.UI_popmenu.saodang_popmenu, true);
        b.init(a, saodang_count);
        // Diamonds are deducted locally by the cost read when the popup opened, after the server
        // has answered.
        Game_Data.tribe.diamond -= riad_cost;
        Define.UI_Root_mngr.refresh_date();
        Game_Data.save_daliytask(Define.DaliyTaskType.kRiad, 1);
        Game_Data.save_foevertask(Define.ForEverTaskType.kRiad, 1);
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }
    public void Up_OnClick() {
        close_nomal_btn_list();
        if (!Define.has_call_back) {
            return;
        }
        if (Define.UI_Root_mngr.battle_mngr.combat_mngr.is_boss_mode()) {
            return;
        }
        if (!Common.get_menu_state(Define.UI_submenu.Hero_Upgrade_Menu)) {
            string a = "1-2" + Language_manager.get_value(Define.string_type.Tip, "unlock");
            Common.tip(a);
            return;
        }
        Hero_upgrade_manager b = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Hero_upgrade_manager>(Define.UI_submenu.Hero_Upgrade_Menu, false, false);
        // Tells the upgrade menu to return to this screen.
        b.set_toMenuType(Define.UI_submenu.Risk_Menu);
        TutoralManager.getInstance().Next(Define.Tutoral_Type.StartBattleTutoral);
    }
    public void Chat_OnClick() {
        close_nomal_btn_list();
        if (Define.UI_Root_mngr.battle_mngr.combat_mngr.is_boss_mode()) {
            return;
        }
        open_chat_panal();
    }
    public void BossBattal_OnClick() {
        close_nomal_btn_list();
        // While the search timer is still running, a click does nothing.
        if (!boss_click_enable) {
        } else {
            if (Define.UI_Root_mngr.is_loading_map()) {
                return;
            }
            // First boss fight during the start-battle tutorial. It forces map 0, stage 1 and
            // calls the fight callback directly with null, without any server request.
            if (!TutoralManager.getInstance().get_tutoral_state(Define.Tutoral_Type.StartBattleTutoral)) {
                Game_Data.current_map_area.main_index = 0;
                Game_Data.current_map_area.stage_index = 1;
                RequestFightCallback(null);
                TutoralManager.getInstance().Next(Define.Tutoral_Type.StartBattleTutoral);
            } else {
                apply_boss_battle();
            }
        }
    }
    private void cd_speed() {
    }
    public void NextMinMap_OnClick() {
        if (Define.UI_Root_mngr.is_loading_map()) {
            return;
        }
        if (Define.UI_Root_mngr.battle_mngr.combat_mngr.is_boss_mode()) {
            return;
        }
        // Advances to the next map only if the table has it. Otherwise the map stays the same, but
        // the stage is still recalculated and the map is reloaded.
        int a = Game_Data.current_map_area.main_index + 1;
        if (Base_Data.map_area.ContainsKey(a)) {
            Game_Data.current_map_area.main_index++;
        }
        set_small_map_info();
        reset_min_map_btnList();
        Define.UI_Root_mngr.battle_mngr.switch_map(true);
        // Removing the handler before adding it keeps exactly one NetCallBack subscription,
        // however often this runs.
        Define.UI_Root_mngr.battle_mngr.NetCallBack -= new Battle_manager.NetCallBackDelegate(NetCallBack);
        Define.UI_Root_mngr.battle_mngr.NetCallBack += new Battle_manager.NetCallBackDelegate(NetCallBack);
        resetMinMap();
    }
    private void apply_boss_battle() {
        if (!Define.has_call_back) {
            return;
        }
        ActionParam a = new ActionParam();
        a["BigLevel"] = (object)Game_Data.current_map_area.main_index;
        a["SmallLevel"] = (object)Game_Data.current_map_area.stage_index;
        a["Difficulty"] = (object)Game_Data.current_map_area.difficulty;
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1068, new System.Action<ActionResult>(RequestFightCallback), a, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }
    /// <summary>
    /// Ignores its argument, so the tutorial path above can pass null.
    /// </summary>
    private void RequestFightCallback(ActionResult actionResult) {
        Define.UI_Root_mngr.battle_mngr.combat_mngr.ready_to_fight_boss();
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
        Audio_manager.Ins().play_start_battle_sound();
    }
    /// <summary>
    /// A level's linear number is main_index*5 + stage_index - 5. For example, map 3 stage 2 is
    /// level 12.
    /// </summary>
    public void set_small_map_info() {
        int a = Game_Data.current_map_area.difficulty - 1;
        // b is the number of the furthest cleared level for this difficulty, and b+1 is the next
        // playable level.
        int b = Game_Data.MaxMapLevel[a] * 5 + Game_Data.MaxMinLevel[a] - 5;
        int c = 1;
        // Maps fully covered by b+1 open at stage 5; the frontier map opens at (b+1)%5. For
        // example, with map 2 stage 3 cleared, b=8: map 1 gets stage 5 and map 2 gets 9%5=4. When
        // b+1 is a multiple of 5, the frontier map also passes this test and gets 5, so the else
        // branch never produces 0 there.
        if (Game_Data.current_map_area.main_index <= (b + 1) / 5) {
            c = 5;
        } else {
            c = (b + 1) % 5;
        }
        Game_Data.current_map_area.stage_index = c;
        switch (Game_Data.current_map_area.difficulty - 1) {
        case 0:
            nomal_btn_Text.text = Language_manager.get_value(Define.string_type.Tip, "difficulty_1");
            break;
        case 1:
            nomal_btn_Text.text = Language_manager.get_value(Define.string_type.Tip, "difficulty_2");
            break;
        case 2:
            nomal_btn_Text.text = Language_manager.get_value(Define.string_type.Tip, "difficulty_3");
            break;
        }
        // Resets the search timer display and disables the boss button until update_seach finds
        // the cooldown over.
        SeachPercent = 0f;
        SeachExpImg.fillAmount = 0f;
        SeachStateEnd = false;
        ((UnityEngine.Component)NextLevelBtn).gameObject.SetActive(false);
        ((UnityEngine.Component)BossBtn).gameObject.SetActive(true);
        bossbtn_img.sprite = bossbtn_unenable_sprite;
        boss_click_enable = false;
        BossBtnEffect.SetActive(false);
        SeachExpText.text = string.Concat(new object[]{Game_Data.current_map_area.main_index, "-", Game_Data.current_map_area.stage_index, Language_manager.get_value(Define.string_type.Tip, "search")});
        string d = string.Format("map_{0:D}_name", (object)Game_Data.current_map_area.main_index);
        current_map_name_text.text = Language_manager.get_value(Define.string_type.Ui, d) + "-" + Game_Data.current_map_area.stage_index;
        reset_min_map_btnList();
    }
    public void select_nomal_btn_click() {
        if (Define.UI_Root_mngr.is_loading_map()) {
            return;
        }
        if (Define.UI_Root_mngr.battle_mngr.combat_mngr.is_boss_mode()) {
            return;
        }
        if (NOMAL_BTN_LIST_OPENSTATE) {
            close_nomal_btn_list();
        } else {
            open_nomal_btn_list();
        }
    }
    public void nomal_btn_click(int id) {
        // Max_Difficulty is the highest unlocked id (0-based). Higher ids only show a locked tip,
        // and nothing else changes.
        if (Game_Data.tribe.Max_Difficulty < id) {
            string a = string.Concat(Language_manager.get_value(Define.string_type.Tip, "timer"), id+1, Language_manager.get_value(Define.string_type.Tip, "unlock"));
            Common.tip(a);
            return;
        }
        switch (id) {
        case 0:
            nomal_btn_Text.text = Language_manager.get_value(Define.string_type.Tip, "difficulty_1");
            break;
        case 1:
            nomal_btn_Text.text = Language_manager.get_value(Define.string_type.Tip, "difficulty_2");
            break;
        case 2:
            nomal_btn_Text.text = Language_manager.get_value(Define.string_type.Tip, "difficulty_3");
            break;
        }
        if (is_init) {
            Game_Data.current_map_area.difficulty = id + 1;
            reset_map_data();
        } else {
            // Choosing the difficulty that is already active just closes the list.
            if (id + 1 == Game_Data.current_map_area.difficulty) {
                close_nomal_btn_list();
                return;
            }
            Game_Data.current_map_area.difficulty = id + 1;
            // b is the target level: the next level after the furthest cleared, capped by this
            // difficulty's unlock level.
            int b = UnityEngine.Mathf.Min(Game_Data.MaxMapLevel[id] * 5 + Game_Data.MaxMinLevel[id] - 5 + 1, Game_Data.CurrentUnlockLevel[id]);
            // Converts the linear level back to map and stage. For example, b=12 gives map 3,
            // stage 2; b=15 gives map 3, stage 5 rather than map 4, stage 0.
            Game_Data.current_map_area.main_index = (b - 1) / 5 + 1;
            Game_Data.current_map_area.stage_index = b % 5 == 0 ? 5 : b % 5;
            Define.UI_Root_mngr.battle_mngr.switch_map(true);
            Define.UI_Root_mngr.battle_mngr.NetCallBack -= new Battle_manager.NetCallBackDelegate(NetCallBack);
            Define.UI_Root_mngr.battle_mngr.NetCallBack += new Battle_manager.NetCallBackDelegate(NetCallBack);
        }
        string c = string.Format("map_{0:D}_name", (object)Game_Data.current_map_area.main_index);
        current_map_name_text.text = Language_manager.get_value(Define.string_type.Ui, c) + "-" + Game_Data.current_map_area.stage_index;
        SeachExpText.text = string.Concat(new object[]{Game_Data.current_map_area.main_index, "-", Game_Data.current_map_area.stage_index, Language_manager.get_value(Define.string_type.Tip, "search")});
        SeachPercent = 0f;
        SeachExpImg.fillAmount = 0f;
        SeachStateEnd = false;
        ((UnityEngine.Component)NextLevelBtn).gameObject.SetActive(false);
        ((UnityEngine.Component)BossBtn).gameObject.SetActive(true);
        bossbtn_img.sprite = bossbtn_unenable_sprite;
        boss_click_enable = false;
        BossBtnEffect.SetActive(false);
        close_nomal_btn_list();
        currentNomalId = id;
        update_exp();
        reset_min_map_btnList();
        // This lookup needs the new map, stage and difficulty to exist in Base_Data.map_area.
        int d = Base_Data.map_area[Game_Data.current_map_area.main_index][Game_Data.current_map_area.stage_index][Game_Data.current_map_area.difficulty].terrain - 1;
        terrian_map.sprite = terrian_list[d];
    }
    private void reset_map_data() {
        ActionParam a = new ActionParam();
        a["BigLevel"] = (object)Game_Data.current_map_area.main_index;
        a["SmallLevel"] = (object)Game_Data.current_map_area.stage_index;
        a["Difficulty"] = (object)Game_Data.current_map_area.difficulty;
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        // Request sent only on the initial call from Awake. The reply resets the search state
        // through NetCallBack.
        Net.Instance.Send(1054, new System.Action<ActionResult>(ask_for_drops_callback), a, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }
    private void ask_for_drops_callback(ActionResult r) {
        NetCallBack();
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }
    private void open_nomal_btn_list() {
        for (int a = 0; a < nomal_btnList.Count; a++) {
            UnityEngine.GameObject b = nomal_btnList[a];
            b.SetActive(true);
            // Each button restarts from the anchor, so repeated opens do not stack offsets.
            b.transform.localPosition = new UnityEngine.Vector3(4.5f, 0f, 0f);
            // Slides button a down to -3-44*(a+1): -47, -91 and -135 for the first three.
            DG.Tweening.ShortcutExtensions.DOLocalMoveY(b.transform, (float)(-3 - 44 * (a + 1)), 0.1f);
            UnityEngine.UI.Button c = b.GetComponent<UnityEngine.UI.Button>();
            ((UnityEngine.UI.Graphic)nomal_btn_text_List[a]).color = _color[0];
            UnityEngine.UI.Image d = b.GetComponent<UnityEngine.UI.Image>();
            d.sprite = nomal_btn_spriteList[0];
            // Unlocked entries use sprite 0, or sprite 1 when current. Locked entries (above
            // Max_Difficulty) use sprite 2 and the grey color.
            if (a <= Game_Data.tribe.Max_Difficulty) {
                if (a == currentNomalId) {
                    d.sprite = nomal_btn_spriteList[1];
                    ((UnityEngine.UI.Graphic)nomal_btn_text_List[a]).color = _color[1];
                } else {
                    d.sprite = nomal_btn_spriteList[0];
                    ((UnityEngine.UI.Graphic)nomal_btn_text_List[a]).color = _color[0];
                }
            } else {
                ((UnityEngine.UI.Graphic)nomal_btn_text_List[a]).color = _color[2];
                d.sprite = nomal_btn_spriteList[2];
            }
        }
        nomalBtnObj.SetActive(false);
        NOMAL_BTN_LIST_OPENSTATE = true;
    }
    private void close_nomal_btn_list() {
        // Closing twice does nothing. Many handlers call this on every click.
        if (!NOMAL_BTN_LIST_OPENSTATE) {
            return;
        }
        for (int a = 0; a < nomal_btnList.Count; a++) {
            UnityEngine.GameObject obj = nomal_btnList[a];
            // Kept active so the slide back is visible; the tween hides the button when it
            // finishes.
            obj.SetActive(true);
            DG.Tweening.TweenSettingsExtensions.OnComplete<DG.Tweening.Tweener>(DG.Tweening.ShortcutExtensions.DOLocalMoveY(obj.transform, 0f, 0.1f), new DG.Tweening.TweenCallback(() => {
                obj.SetActive(false);
                return;
            } ));
        }
        nomalBtnObj.SetActive(true);
        NOMAL_BTN_LIST_OPENSTATE = false;
    }
    private void open_chat_panal() {
        // Makes the next empty OnChangeValue put the placeholder text back into the input.
        isFinishingEditing = true;
        ChatPanl.SetActive(true);
        DG.Tweening.ShortcutExtensions.DOLocalMoveY(ChatPanl.transform, 0f, 0.5f);
        ((UnityEngine.Component)ChatPanlMask).gameObject.SetActive(true);
        DG.Tweening.ShortcutExtensions46.DOFade(ChatPanlMask, 0.3f, 0.5f);
    }
    public void close_chat_panal() {
        DG.Tweening.TweenSettingsExtensions.OnComplete<DG.Tweening.Tweener>(DG.Tweening.ShortcutExtensions.DOLocalMoveY(ChatPanl.transform, -450f, 0.5f), new DG.Tweening.TweenCallback(() => {
            ChatPanl.SetActive(false);
            return;
        } ));
        DG.Tweening.TweenSettingsExtensions.OnComplete<DG.Tweening.Tweener>(DG.Tweening.ShortcutExtensions46.DOFade(ChatPanlMask, 0f, 0.5f), new DG.Tweening.TweenCallback(() => {
            ((UnityEngine.Component)ChatPanlMask).gameObject.SetActive(false);
            return;
        } ));
    }
    public void chat_togo_btn_click(int id) {
        // Assumes exactly four chat tabs, each with a light and a dark object.
        for (int a = 0; a < 4; a++) {
            if (a == id) {
                chat_togo_light_list[a].SetActive(true);
                chat_togo_dark_list[a].SetActive(false);
            } else {
                chat_togo_light_list[a].SetActive(false);
                chat_togo_dark_list[a].SetActive(true);
            }
        }
        current_chat_type = id;
    }
    public void send_massage() {
        close_nomal_btn_list();
        CreateChatText();
        OnChangeValue(string.Empty);
    }
    public void OnChangeValue(string value) {
        // Only the first empty value after editing ends restores the placeholder. Writing
        // input.text may call this handler again, which is why the flag is cleared.
        if (string.IsNullOrEmpty(value) && isFinishingEditing) {
            input.text = backUpString;
            isFinishingEditing = false;
        }
        input_info = value;
    }
    public void OnEndEdit(string value) {
        isFinishingEditing = true;
    }
    public void CreateChatText() {
        // An empty message is skipped only when editing has finished.
        if (string.IsNullOrEmpty(input_info) && isFinishingEditing) {
            return;
        }
        if (TextObj == null) {
            // The prefab is loaded once and cached in TextObj.
            TextObj = UnityEngine.Resources.Load("Prefabs/UI/chat_element") as UnityEngine.GameObject;
        }
        UnityEngine.GameObject a = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(TextObj);
        a.transform.parent = TextContaner;
        // Places the new line just below the lines already added, measured from the top of the
        // mask. Half the font size centres it on its row.
        a.transform.localPosition = new UnityEngine.Vector3(0f, TextContanerMask.rect.height / 2f - World_Chat_Contaner_Height - TextFontSize / 2f, 0f);
        world_chat_list.Add(a);
        UnityEngine.UI.Text b = a.GetComponent<UnityEngine.UI.Text>();
        string c = string.Empty;
        string d = string.Empty;
        int e = System.DateTime.Now.Hour;
        int f = System.DateTime.Now.Minute;
        int g = System.DateTime.Now.Second;
        string h = e < 10 ? "0" + e : e.ToString();
        string i = f < 10 ? "0" + f : f.ToString();
        string j = g < 10 ? "0" + g : g.ToString();
        string l = new string(' ', 1) + "(" + h + ":" + i + ":" + j + ")";
        switch (current_chat_type) {
        case 0:
            c = "(世界) ";
            d = "我: ";
            ((UnityEngine.UI.Graphic)b).color = Common.set_color_by_int(255, 255, 255, 255);
            break;
        case 1:
            c = "(工会) ";
            d = "我: ";
            ((UnityEngine.UI.Graphic)b).color = Common.set_color_by_int(134, 255, 15, 255);
            break;
        case 2:
            c = "(私聊) ";
            d = "我: ";
            ((UnityEngine.UI.Graphic)b).color = Common.set_color_by_int(176, 0, 219, 255);
            break;
        case 3:
            c = "(战斗) ";
            d = "我: ";
            ((UnityEngine.UI.Graphic)b).color = Common.set_color_by_int(255, 68, 10, 255);
            break;
        }
        b.text = c + d + input_info + l;
        // Running total of line heights; it decides where the next line goes.
        World_Chat_Contaner_Height += b.preferredHeight;
        // Once the text outgrows the container, the container is resized to fit. It is then
        // shifted up by half the overflow, so the newest line stays at the bottom of the mask.
        if (World_Chat_Contaner_Height > TextContaner.sizeDelta.y - b.preferredHeight / 2f) {
            TextContaner.sizeDelta = new UnityEngine.Vector2(TextContaner.sizeDelta.x, World_Chat_Contaner_Height);
            TextContaner.localPosition = (UnityEngine.Vector2)new UnityEngine.Vector2(0f, (TextContaner.rect.height - TextContanerMask.rect.height) / 2f);
        }
    }
    public void minMap_Onclick(int indext) {
        if (Define.UI_Root_mngr.is_loading_map()) {
            return;
        }
        if (Define.UI_Root_mngr.battle_mngr.combat_mngr.is_boss_mode()) {
            return;
        }
        // Clicking the stage already selected does nothing.
        if (indext + 1 == Game_Data.current_map_area.stage_index) {
            return;
        }
        Game_Data.current_map_area.stage_index = indext + 1;
        // The selection marker sits 4 units left of and 54 above the chosen stage button.
        SelectAnim.localPosition = new UnityEngine.Vector3(((UnityEngine.Component)minMapBtnList[indext]).transform.localPosition.x - 4f, ((UnityEngine.Component)minMapBtnList[indext]).transform.localPosition.y + 54f);
        SeachExpText.text = string.Concat(new object[]{Game_Data.current_map_area.main_index, "-", Game_Data.current_map_area.stage_index, Language_manager.get_value(Define.string_type.Tip, "search")});
        string a = string.Format("map_{0:D}_name", (object)Game_Data.current_map_area.main_index);
        current_map_name_text.text = Language_manager.get_value(Define.string_type.Ui, a) + "-" + Game_Data.current_map_area.stage_index;
        // Unlike the map and difficulty changes, switch_map is called with false here.
        Define.UI_Root_mngr.battle_mngr.switch_map(false);
        Define.UI_Root_mngr.battle_mngr.NetCallBack -= new Battle_manager.NetCallBackDelegate(NetCallBack);
        Define.UI_Root_mngr.battle_mngr.NetCallBack += new Battle_manager.NetCallBackDelegate(NetCallBack);
        update_exp();
    }
    private void NetCallBack() {
        SeachPercent = 0f;
        SeachExpImg.fillAmount = 0f;
        SeachStateEnd = false;
        ((UnityEngine.Component)NextLevelBtn).gameObject.SetActive(false);
        ((UnityEngine.Component)BossBtn).gameObject.SetActive(true);
        bossbtn_img.sprite = bossbtn_unenable_sprite;
        boss_click_enable = false;
        BossBtnEffect.SetActive(false);
    }
    public void update_seach() {
        if (SeachStateEnd) {
            return;
        }
        // The cooldown key is "main_difficulty_stage", so the order is map, then difficulty, then
        // stage.
        string a = string.Concat(new object[]{Game_Data.current_map_area.main_index, "_", Game_Data.current_map_area.difficulty, "_", Game_Data.current_map_area.stage_index});
        int b = Base_Data.get_bossCd_bymapId(a);
        // Time left equals the stored boss cooldown start plus the table cooldown in seconds,
        // minus the current time.
        System.TimeSpan c = Game_Data.current_map_area.boss_cd_time.AddSeconds((double)b) - System.DateTime.Now;
        if (c <= System.TimeSpan.Zero) {
            SeachPercent = 100f;
            SeachStateEnd = true;
            SeachExpImg.fillAmount = 1f;
            ((UnityEngine.Component)NextLevelBtn).gameObject.SetActive(false);
            ((UnityEngine.Component)BossBtn).gameObject.SetActive(true);
            bossbtn_img.sprite = bossbtn_nomal_sprite;
            boss_click_enable = true;
            BossBtnEffect.SetActive(true);
            SearchTimeText.text = string.Empty;
            SeachExpText.text = string.Concat(new object[]{Game_Data.current_map_area.main_index, "-", Game_Data.current_map_area.stage_index, Language_manager.get_value(Define.string_type.Tip, "findtarget")});
        } else {
            // Fraction of the cooldown still left, and the bar shows the elapsed part. For
            // example, a 60 s cooldown with 15 s left gives 0.25 and a fill of 0.75.
            SeachPercent = (float)c.TotalSeconds / b;
            SeachExpImg.fillAmount = 1f - SeachPercent;
            ((UnityEngine.Component)BossBtn).gameObject.SetActive(true);
            bossbtn_img.sprite = bossbtn_unenable_sprite;
            boss_click_enable = false;
            BossBtnEffect.SetActive(false);
            string d = c.ToString();
            // Keeps only the hh:mm:ss part of the TimeSpan text, which needs at least 8
            // characters.
            SearchTimeText.text = d.Substring(0, 8);
            SeachExpText.text = string.Concat(new object[]{Game_Data.current_map_area.main_index, "-", Game_Data.current_map_area.stage_index, Language_manager.get_value(Define.string_type.Tip, "search")});
        }
        // The chat panel copies the main search display.
        ChatSeachExpText.text = SeachExpText.text;
        ChatSeachExpImg.fillAmount = SeachExpImg.fillAmount;
        ChatSearchTimeText.text = SearchTimeText.text;
    }
    /// <summary>
    /// Polls every frame. Once the cooldown is over, SeachStateEnd makes update_seach return at
    /// once until something resets it.
    /// </summary>
    private void Update() {
        update_seach();
    }
    private void reset_min_map_btnList() {
        int a = Game_Data.current_map_area.difficulty - 1;
        // b is the next playable level for this difficulty.
        int b = Game_Data.MaxMapLevel[a] * 5 + Game_Data.MaxMinLevel[a] - 5 + 1;
        for (int c = 0; c < 5; c++) {
            // Button c stands for level main_index*5 + c - 4 and is enabled only up to level b.
            // For example, on map 2 the buttons are levels 6 to 10.
            int d = Game_Data.current_map_area.main_index * 5 + c - 5 + 1;
            if (d <= b) {
                ((UnityEngine.UI.Selectable)minMapBtnList[c]).interactable = true;
            } else {
                ((UnityEngine.UI.Selectable)minMapBtnList[c]).interactable = false;
            }
        }
        int e = Game_Data.current_map_area.stage_index;
        // stage_index must be 1 to 5 here, or the list index goes out of range.
        SelectAnim.localPosition = new UnityEngine.Vector3(((UnityEngine.Component)minMapBtnList[e - 1]).transform.localPosition.x - 4f, ((UnityEngine.Component)minMapBtnList[e - 1]).transform.localPosition.y + 54f);
    }
    public void boss_battle_result(bool win) {
        bool a = false;
        int b = Game_Data.current_map_area.difficulty - 1;
        // c is the linear number of the stage just fought, and d is the furthest cleared level.
        int c = Game_Data.current_map_area.main_index * 5 + Game_Data.current_map_area.stage_index - 5;
        int d = Game_Data.MaxMapLevel[b] * 5 + Game_Data.MaxMinLevel[b] - 5;
        int e = c + 1;
        // Progress is recorded only when the fought stage is beyond the previous best.
        if (c > d) {
            Game_Data.MaxMapLevel[b] = Game_Data.current_map_area.main_index;
            Game_Data.MaxMinLevel[b] = Game_Data.current_map_area.stage_index;
            switch (b) {
            case 0:
                // (e+4)/5 is the map that holds level e, for example e=16 gives map 4. Level e is
                // unlocked only if that map exists; otherwise the unlock stays at c.
                if (Base_Data.map_area.ContainsKey((e + 4) / 5)) {
                    Game_Data.CurrentUnlockLevel[0] = e;
                } else {
                    Game_Data.CurrentUnlockLevel[0] = c;
                }
                // Clearing stage 5 of a new map opens the next difficulty up to this map's last
                // level. When the next difficulty is first unlocked, its progress starts at map 1,
                // stage 0 (no stage cleared).
                if (Game_Data.current_map_area.stage_index == 5) {
                    // a marks that the map is finished, so the next-map button is shown instead of
                    // moving to another stage.
                    if (Game_Data.CurrentUnlockLevel[0] > c) {
                        a = true;
                    }
                    Game_Data.CurrentUnlockLevel[1] = Game_Data.MaxMapLevel[b] * 5;
                    if (Game_Data.tribe.Max_Difficulty < 1) {
                        Game_Data.MaxMapLevel[1] = 1;
                        Game_Data.MaxMinLevel[1] = 0;
                        Game_Data.tribe.Max_Difficulty = 1;
                    }
                } else {
                    Game_Data.current_map_area.stage_index += 1;
                }
                break;
            case 1:
                if (Game_Data.current_map_area.stage_index == 5) {
                    // On higher difficulties, the next map opens only if the lower difficulty has
                    // also got past this level.
                    if (Game_Data.CurrentUnlockLevel[1] > c && Game_Data.MaxMapLevel[0] * 5 + Game_Data.MaxMinLevel[0] > c) {
                        a = true;
                    }
                    Game_Data.CurrentUnlockLevel[2] = Game_Data.MaxMapLevel[b] * 5;
                    if (Game_Data.tribe.Max_Difficulty < 2) {
                        Game_Data.MaxMapLevel[2] = 1;
                        Game_Data.MaxMinLevel[2] = 0;
                        Game_Data.tribe.Max_Difficulty = 2;
                    }
                } else {
                    Game_Data.current_map_area.stage_index += 1;
                }
                break;
            case 2:
                if (Game_Data.current_map_area.stage_index == 5) {
                    if (Game_Data.CurrentUnlockLevel[2] > c && Game_Data.MaxMapLevel[1] * 5 + Game_Data.MaxMinLevel[1] > c) {
                        a = true;
                    }
                } else {
                    Game_Data.current_map_area.stage_index += 1;
                }
                break;
            }
        } else if (Game_Data.current_map_area.stage_index == 5) {
            a = true;
        } else {
            Game_Data.current_map_area.stage_index += 1;
        }
        // Either show the next-map button, or restart the search for the new current stage.
        if (a) {
            ((UnityEngine.Component)NextLevelBtn).gameObject.SetActive(true);
            ((UnityEngine.Component)BossBtn).gameObject.SetActive(false);
            BossBtnEffect.SetActive(false);
            ((UnityEngine.UI.Selectable)NextLevelBtn).interactable = true;
        } else {
            SeachPercent = 0f;
            SeachExpImg.fillAmount = 0f;
            SeachStateEnd = false;
            currentMinMapId = Game_Data.current_map_area.stage_index;
            SeachExpText.text = string.Concat(new object[]{Game_Data.current_map_area.main_index, "-", Game_Data.current_map_area.stage_index, Language_manager.get_value(Define.string_type.Tip, "search")});
            bossbtn_img.sprite = bossbtn_unenable_sprite;
            boss_click_enable = false;
            reset_min_map_btnList();
            ((UnityEngine.Component)NextLevelBtn).gameObject.SetActive(false);
            ((UnityEngine.Component)BossBtn).gameObject.SetActive(true);
            BossBtnEffect.SetActive(false);
        }
        setmap_name();
    }
    public void setmap_name() {
        string a = string.Format("map_{0:D}_name", (object)Game_Data.current_map_area.main_index);
        current_map_name_text.text = Language_manager.get_value(Define.string_type.Ui, a) + "-" + Game_Data.current_map_area.stage_index;
    }
    private void update_exp() {
        int a = Game_Data.current_map_area.main_index;
        int b = Game_Data.current_map_area.stage_index;
        int c = Game_Data.current_map_area.difficulty;
        // Hourly rates come from the table entry for the current map, stage and difficulty, and
        // that entry must exist.
        GoldCountText.text = Base_Data.map_area[a][b][c].gold_per_hour.ToString() + "/h";
        ExpCountText.text = Base_Data.map_area[a][b][c].exp_per_hour.ToString() + "/h";
    }
    private void setEnableTutoralEffect(bool enable) {
        BossBtnTutoralEffect.SetActive(enable);
    }
}
