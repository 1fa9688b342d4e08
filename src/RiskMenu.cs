/// <summary>
/// Drives a map panel: it picks the difficulty, map and stage held in Game_Data.current_map_area,
/// counts down a per-stage boss timer every frame, starts boss fights and raids through server
/// requests, and hosts a local chat panel. Requests share one in-flight flag, Define.has_call_back,
/// which each sender clears before Net.Instance.Send and each callback sets again, paired with the
/// TimeOutManager timer; most network handlers return early while it is false. Progress is a linear
/// level, (map-1)*5 + stage, kept per difficulty in Game_Data.MaxMapLevel and MaxMinLevel. Whenever
/// the area changes, the search and boss-button state is reset so update_seach starts counting
/// again.
/// </summary>
public class RiskMenu : UnityEngine.MonoBehaviour {
    public UnityEngine.UI.Text current_map_name_text;
    public UnityEngine.UI.Text nomal_btn_Text;
    public UnityEngine.GameObject nomalBtnObj;
    public UnityEngine.GameObject ChatPanl;
    public UnityEngine.UI.Image ChatPanlMask;
    private UnityEngine.GameObject TextObj;
    /// <summary>
    /// Set by OnEndEdit and open_chat_panal; while true, the next empty OnChangeValue writes
    /// backUpString into the input and clears it, and CreateChatText skips an empty message.
    /// </summary>
    private bool isFinishingEditing;
    /// <summary>
    /// Running total of the preferredHeight of every chat line created so far, used to place the
    /// next line and to grow TextContaner.
    /// </summary>
    private float World_Chat_Contaner_Height;
    /// <summary>
    /// Chat tab 0 to 3 chosen in chat_togo_btn_click; CreateChatText picks the label and color from
    /// it.
    /// </summary>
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
    /// <summary>
    /// Gates BossBattal_OnClick; it becomes true only when update_seach finds the boss countdown
    /// has run out.
    /// </summary>
    private bool boss_click_enable;
    public UnityEngine.UI.Text GoldCountText;
    public UnityEngine.UI.Text ExpCountText;
    public UnityEngine.GameObject upgrade_tip;
    public UnityEngine.GameObject bag_tip;
    /// <summary>
    /// Count returned by the server in GetStrikeInfoCallClick; it also picks the cost entry and is
    /// passed on to the reward popup.
    /// </summary>
    private int saodang_count;
    /// <summary>
    /// Diamond cost read in GetStrikeInfoCallClick, checked in tip_sure_click and subtracted in
    /// StrikeRewardCallback once the server answers.
    /// </summary>
    private int riad_cost;
    /// <summary>
    /// nomal_btnList, nomal_btn_text_List and nomal_btn_spriteList are read by the same index in
    /// open_nomal_btn_list, so the first two must have matching lengths and the sprite list needs
    /// at least three entries.
    /// </summary>
    public System.Collections.Generic.List<UnityEngine.GameObject> nomal_btnList = new System.Collections.Generic.List<UnityEngine.GameObject>();
    public System.Collections.Generic.List<UnityEngine.UI.Text> nomal_btn_text_List = new System.Collections.Generic.List<UnityEngine.UI.Text>();
    public System.Collections.Generic.List<UnityEngine.Sprite> nomal_btn_spriteList = new System.Collections.Generic.List<UnityEngine.Sprite>();
    /// <summary>
    /// True while the difficulty buttons are slid out; close_nomal_btn_list does nothing when it is
    /// false, so handlers can call it freely.
    /// </summary>
    private bool NOMAL_BTN_LIST_OPENSTATE;
    private string backUpString = "输入聊天内容...";
    /// <summary>
    /// Latest text from OnChangeValue; CreateChatText builds the message from it.
    /// </summary>
    private string input_info = string.Empty;
    /// <summary>
    /// Each created chat line is added here; nothing in this class removes entries.
    /// </summary>
    private System.Collections.Generic.List<UnityEngine.GameObject> world_chat_list = new System.Collections.Generic.List<UnityEngine.GameObject>();
    private float TextFontSize = 28f;
    public System.Collections.Generic.List<UnityEngine.GameObject> chat_togo_light_list = new System.Collections.Generic.List<UnityEngine.GameObject>();
    public System.Collections.Generic.List<UnityEngine.GameObject> chat_togo_dark_list = new System.Collections.Generic.List<UnityEngine.GameObject>();
    public System.Collections.Generic.List<UnityEngine.Sprite> terrian_list = new System.Collections.Generic.List<UnityEngine.Sprite>();
    public System.Collections.Generic.List<UnityEngine.UI.Button> minMapBtnList = new System.Collections.Generic.List<UnityEngine.UI.Button>();
    /// <summary>
    /// Holds the remaining fraction of the countdown while it runs, and 100 once it has ended.
    /// </summary>
    private float SeachPercent;
    /// <summary>
    /// Once true, update_seach returns at once each frame until one of the reset paths sets it
    /// false again.
    /// </summary>
    private bool SeachStateEnd;
    /// <summary>
    /// True only during Awake, so the first nomal_btn_click asks the server for area data rather
    /// than switching the map.
    /// </summary>
    private bool is_init = true;
    private int currentMinMapId = 1;
    /// <summary>
    /// Zero-based difficulty last chosen in nomal_btn_click; open_nomal_btn_list highlights the
    /// button with this index.
    /// </summary>
    private int currentNomalId = 1;
    /// <summary>
    /// Text colors for difficulty buttons by state: index 0 for an unlocked button, 1 for the
    /// current one, 2 for a locked one.
    /// </summary>
    private UnityEngine.Color[] _color = new UnityEngine.Color[]{Common.set_color_by_int(255, 255, 200, 255), Common.set_color_by_int(255, 200, 0, 255), Common.set_color_by_int(200, 200, 200, 255)};
    private void Awake() {
        SydaVelTalking.SetPlayerNameAndID(Game_Data.tribe.name);
        // difficulty is 1-based in Game_Data while the button ids are 0-based, so difficulty 2
        // selects button 1.
        int difficulty_index = Game_Data.current_map_area.difficulty - 1;
        // With is_init still true this sets the difficulty and calls reset_map_data; if the check
        // against Max_Difficulty fails it only shows a tip and sends nothing.
        nomal_btn_click(difficulty_index);
        // From here on, nomal_btn_click takes the branch that switches the map directly.
        is_init = false;
        BossBtnEffect.SetActive(false);
    }
    private void OnEnable() {
        update_exp();
        // Cancelling first keeps repeated enables from queuing more than one pending delay call.
        base.CancelInvoke("delay");
        base.Invoke("delay", 0.05f);
        resetMinMap();
        setTutorEffect();
        Common.log("Test");
    }
    private void resetMinMap() {
        // The terrain field is 1-based, so terrain 3 selects terrian_list[2]; the area must exist
        // for this main, stage and difficulty or the lookup fails.
        int terrain_index = Base_Data.map_area[Game_Data.current_map_area.main_index][Game_Data.current_map_area.stage_index][Game_Data.current_map_area.difficulty].terrain - 1;
        terrian_map.sprite = terrian_list[terrain_index];
        // The tip icons just mirror the Red_Dot flags each time the panel is enabled or the map
        // changes.
        upgrade_tip.SetActive(Red_Dot.can_hero_strengthen);
        bag_tip.SetActive(Red_Dot.has_new_item);
    }
    private void setTutorEffect() {
        // The boss tutorial effect is shown only when difficulty 0's unlock level is 25 or lower
        // and no tutorial type is active.
        if (Game_Data.CurrentUnlockLevel[0] > 25) {
            setEnableTutoralEffect(false);
        } else if (TutoralManager.getInstance().current_type != Define.Tutoral_Type.Null) {
            setEnableTutoralEffect(false);
        } else {
            setEnableTutoralEffect(true);
        }
    }
    private void delay() {
        // Each of the five checks runs on its own, so more than one tutorial can be started in a
        // single call when several menus have a true menu state and a false tutorial state.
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
            // Unlike the other cases this closes all pop menus instead of returning to the main
            // menu state; the totem case below does neither.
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
        // The difficulty list is closed before the guards, so it closes even when the click goes
        // no further.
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
        // The menu manager returned by the switch is not used here.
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
            // The tip is the literal "3-1" followed by the localized "unlock" text.
            string tip = "3-1" + Language_manager.get_value(Define.string_type.Tip, "unlock");
            Common.tip(tip);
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
        // Raids need no unlocked-menu check; apply_to_raidinfo itself returns while a request is
        // in flight.
        apply_to_raidinfo();
    }
    private void apply_to_raidinfo() {
        if (!Define.has_call_back) {
            return;
        }
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        // Action 1067 is sent with no parameters; GetStrikeInfoCallClick handles the reply.
        Net.Instance.Send(1067, GetStrikeInfoCallClick, null, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }
    private void GetStrikeInfoCallClick(ActionResult actionResult) {
        // The MSG field is read as the count that drives the rest of the method.
        string raid_count = actionResult["MSG"].ToString();
        saodang_count = int.Parse(raid_count);
        int max_raid_count = Base_Data.riadData.Count;
        // For example, with 3 entries and saodang_count 1, entry 2's cost is offered; when
        // saodang_count reaches 3 the limit tip with the number 3 is shown instead.
        if (saodang_count < max_raid_count) {
            Riad_Data raid_data = Base_Data.riadData[saodang_count + 1];
            riad_cost = raid_data.Cost;
            Tip_popmenu tip_popmenu = Define.UI_Root_mngr.open_popmenu_and_get_manager<Tip_popmenu>(Define.UI_popmenu.Tip_popmenu, true);
            string info = Language_manager.get_value(Define.string_type.Tip, "riad_info") + riad_cost;
            string title = Language_manager.get_value(Define.string_type.Tip, "riad_title");
            tip_popmenu.init(title, info);
            tip_popmenu.sure_click -= tip_sure_click;
            // Plain assignment replaces any handler already attached, so only tip_sure_click runs
            // when the tip is confirmed.
            tip_popmenu.sure_click = tip_sure_click;
            // The flag and timer are restored in both branches so the next request is not blocked.
            Define.has_call_back = true;
            TimeOutManager.getInstance().stop_timer();
        } else {
            string tip = Language_manager.get_value(Define.string_type.Tip, "riad_maxcount");
            Common.tip(tip + max_raid_count);
            Define.has_call_back = true;
            TimeOutManager.getInstance().stop_timer();
        }
    }
    private void tip_sure_click() {
        // Equality is allowed: 30 diamonds cover a cost of 30 and leave 0.
        if (Game_Data.tribe.diamond - riad_cost >= 0) {
            apply_to_raid();
        } else {
            string tip = Language_manager.get_value(Define.string_type.Tip, "notenough_diamond");
            Common.tip(tip);
        }
    }
    private void apply_to_raid() {
        if (!Define.has_call_back) {
            // If a request is still in flight, the raid is retried 0.1 seconds later by
            // delay_apply_raid.
            base.Invoke("delay_apply_raid", 0.1f);
            return;
        }
        delay_apply_raid();
    }
    private void delay_apply_raid() {
        // Keeps polling every 0.1 seconds until the flag is set; cancelling first stops duplicate
        // scheduled calls from piling up.
        if (!Define.has_call_back) {
            base.CancelInvoke("delay_apply_raid");
            base.Invoke("delay_apply_raid", 0.1f);
            return;
        }
        ActionParam param = new ActionParam();
        param["BigLevel"] = Game_Data.current_map_area.main_index;
        param["SmallLevel"] = Game_Data.current_map_area.stage_index;
        param["Difficulty"] = Game_Data.current_map_area.difficulty;
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        // Action 1066 carries the current main, stage and difficulty; StrikeRewardCallback handles
        // the reply.
        Net.Instance.Send(1066, StrikeRewardCallback, param, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }
    private void StrikeRewardCallback(ActionResult actionResult) {
        string result = actionResult["MSG"].ToString();
        Riad_popmenu riad_popmenu = Define.UI_Root_mngr.open_popmenu_and_get_manager<Riad_popmenu>(Define.UI_popmenu.saodang_popmenu, true);
        // saodang_count still holds the count from before this raid, since nothing here increments
        // it.
        riad_popmenu.init(result, saodang_count);
        // Diamonds are taken locally only after the server answers, then refresh_date updates the
        // shown values.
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
            string tip = "1-2" + Language_manager.get_value(Define.string_type.Tip, "unlock");
            Common.tip(tip);
            return;
        }
        Hero_upgrade_manager hero_upgrade_manager = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Hero_upgrade_manager>(Define.UI_submenu.Hero_Upgrade_Menu, false, false);
        // Tells the upgrade menu to return to this menu.
        hero_upgrade_manager.set_toMenuType(Define.UI_submenu.Risk_Menu);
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
        // Clicks are ignored while the countdown is still running.
        if (!boss_click_enable) {
        } else {
            if (Define.UI_Root_mngr.is_loading_map()) {
                return;
            }
            // While the start-battle tutorial state is false, the area is forced to main 0, stage
            // 1 and the fight starts at once through RequestFightCallback(null), with no server
            // request; the callback never reads its argument.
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
        // main_index grows only when map_area has a key for the next map; at the last map it stays
        // put and the rest still runs.
        int next_map_index = Game_Data.current_map_area.main_index + 1;
        if (Base_Data.map_area.ContainsKey(next_map_index)) {
            Game_Data.current_map_area.main_index++;
        }
        // set_small_map_info picks the stage for the new map and resets the search state before
        // the map switch.
        set_small_map_info();
        reset_min_map_btnList();
        Define.UI_Root_mngr.battle_mngr.switch_map(true);
        // Removing before adding keeps exactly one NetCallBack subscription no matter how often
        // this runs.
        Define.UI_Root_mngr.battle_mngr.NetCallBack -= NetCallBack;
        Define.UI_Root_mngr.battle_mngr.NetCallBack += NetCallBack;
        resetMinMap();
    }
    private void apply_boss_battle() {
        if (!Define.has_call_back) {
            return;
        }
        ActionParam param = new ActionParam();
        param["BigLevel"] = Game_Data.current_map_area.main_index;
        param["SmallLevel"] = Game_Data.current_map_area.stage_index;
        param["Difficulty"] = Game_Data.current_map_area.difficulty;
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        // Action 1068 carries the current area; RequestFightCallback starts the boss fight on
        // reply.
        Net.Instance.Send(1068, RequestFightCallback, param, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }
    private void RequestFightCallback(ActionResult actionResult) {
        // The fight is started without reading the result, then the flag and timer are restored.
        Define.UI_Root_mngr.battle_mngr.combat_mngr.ready_to_fight_boss();
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
        Audio_manager.Ins().play_start_battle_sound();
    }
    public void set_small_map_info() {
        // Game_Data.MaxMapLevel and MaxMinLevel are indexed by the 0-based difficulty.
        int difficulty_index = Game_Data.current_map_area.difficulty - 1;
        // cleared_level is the number of the furthest cleared level for this difficulty, and cleared_level+1 is the next
        // playable level.
        int cleared_level = Game_Data.MaxMapLevel[difficulty_index] * 5 + Game_Data.MaxMinLevel[difficulty_index] - 5;
        int open_stage = 1;
        // Maps fully covered by cleared_level+1 open at stage 5; the frontier map opens at (cleared_level+1)%5. For
        // example, with map 2 stage 3 cleared, cleared_level=8: map 1 gets stage 5 and map 2 gets 9%5=4. When
        // cleared_level+1 is a multiple of 5, the frontier map also passes this test and gets 5, so the else
        // branch never produces 0 there.
        if (Game_Data.current_map_area.main_index <= (cleared_level + 1) / 5) {
            open_stage = 5;
        } else {
            open_stage = (cleared_level + 1) % 5;
        }
        Game_Data.current_map_area.stage_index = open_stage;
        // Only difficulties 1 to 3 set a label; any other value leaves the text unchanged.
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
        // The same reset as NetCallBack: the countdown starts over and the boss button shows its
        // disabled sprite.
        SeachPercent = 0f;
        SeachExpImg.fillAmount = 0f;
        SeachStateEnd = false;
        NextLevelBtn.gameObject.SetActive(false);
        BossBtn.gameObject.SetActive(true);
        bossbtn_img.sprite = bossbtn_unenable_sprite;
        boss_click_enable = false;
        BossBtnEffect.SetActive(false);
        SeachExpText.text = string.Concat(new object[]{Game_Data.current_map_area.main_index, "-", Game_Data.current_map_area.stage_index, Language_manager.get_value(Define.string_type.Tip, "search")});
        // The map name key uses the plain main index, for example "map_3_name", and the shown name
        // gets "-stage" appended.
        string map_name_key = string.Format("map_{0:D}_name", Game_Data.current_map_area.main_index);
        current_map_name_text.text = Language_manager.get_value(Define.string_type.Ui, map_name_key) + "-" + Game_Data.current_map_area.stage_index;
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
        // id is 0-based while Max_Difficulty is compared directly: with Max_Difficulty 1, ids 0
        // and 1 pass and id 2 shows a tip naming 3.
        if (Game_Data.tribe.Max_Difficulty < id) {
            string tip = string.Concat(Language_manager.get_value(Define.string_type.Tip, "timer"), id+1, Language_manager.get_value(Define.string_type.Tip, "unlock"));
            Common.tip(tip);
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
        // During Awake the difficulty is stored and the server is asked for area data; the current
        // main and stage are kept.
        if (is_init) {
            Game_Data.current_map_area.difficulty = id + 1;
            reset_map_data();
        } else {
            // Picking the difficulty already in use only closes the list; the label was already
            // set above.
            if (id + 1 == Game_Data.current_map_area.difficulty) {
                close_nomal_btn_list();
                return;
            }
            Game_Data.current_map_area.difficulty = id + 1;
            // target_level is the target level: the next level after the furthest cleared, capped by this
            // difficulty's unlock level.
            int target_level = UnityEngine.Mathf.Min(Game_Data.MaxMapLevel[id] * 5 + Game_Data.MaxMinLevel[id] - 5 + 1, Game_Data.CurrentUnlockLevel[id]);
            // Converts the linear level back to map and stage. For example, target_level=12 gives map 3,
            // stage 2; target_level=15 gives map 3, stage 5 rather than map 4, stage 0.
            Game_Data.current_map_area.main_index = (target_level - 1) / 5 + 1;
            // With a newly opened difficulty, MaxMapLevel 1 and MaxMinLevel 0 give 1*5+0-5+1 = 1,
            // so play starts at map 1, stage 1 unless the unlock level is lower.
            Game_Data.current_map_area.stage_index = target_level % 5 == 0 ? 5 : target_level % 5;
            // The map is switched with a fresh NetCallBack subscription, as in the other
            // map-change handlers.
            Define.UI_Root_mngr.battle_mngr.switch_map(true);
            Define.UI_Root_mngr.battle_mngr.NetCallBack -= NetCallBack;
            Define.UI_Root_mngr.battle_mngr.NetCallBack += NetCallBack;
        }
        string map_name_key = string.Format("map_{0:D}_name", Game_Data.current_map_area.main_index);
        current_map_name_text.text = Language_manager.get_value(Define.string_type.Ui, map_name_key) + "-" + Game_Data.current_map_area.stage_index;
        SeachExpText.text = string.Concat(new object[]{Game_Data.current_map_area.main_index, "-", Game_Data.current_map_area.stage_index, Language_manager.get_value(Define.string_type.Tip, "search")});
        SeachPercent = 0f;
        SeachExpImg.fillAmount = 0f;
        SeachStateEnd = false;
        NextLevelBtn.gameObject.SetActive(false);
        BossBtn.gameObject.SetActive(true);
        bossbtn_img.sprite = bossbtn_unenable_sprite;
        boss_click_enable = false;
        BossBtnEffect.SetActive(false);
        close_nomal_btn_list();
        // Recorded so the next opening of the list highlights this button.
        currentNomalId = id;
        update_exp();
        reset_min_map_btnList();
        // Same terrain lookup as resetMinMap, done here after main, stage and difficulty have all
        // been updated.
        int terrain_index = Base_Data.map_area[Game_Data.current_map_area.main_index][Game_Data.current_map_area.stage_index][Game_Data.current_map_area.difficulty].terrain - 1;
        terrian_map.sprite = terrian_list[terrain_index];
    }
    private void reset_map_data() {
        ActionParam param = new ActionParam();
        param["BigLevel"] = Game_Data.current_map_area.main_index;
        param["SmallLevel"] = Game_Data.current_map_area.stage_index;
        param["Difficulty"] = Game_Data.current_map_area.difficulty;
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        // Action 1054 carries the current area; ask_for_drops_callback resets the search UI and
        // restores the flag.
        Net.Instance.Send(1054, ask_for_drops_callback, param, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }
    private void ask_for_drops_callback(ActionResult r) {
        NetCallBack();
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }
    private void open_nomal_btn_list() {
        for (int btn_index = 0; btn_index < nomal_btnList.Count; btn_index++) {
            UnityEngine.GameObject btn_obj = nomal_btnList[btn_index];
            btn_obj.SetActive(true);
            // Every button starts at x 4.5, y 0 before sliding down.
            btn_obj.transform.localPosition = new UnityEngine.Vector3(4.5f, 0f, 0f);
            // Slides button btn_index down to -3-44*(btn_index+1): -47, -91 and -135 for the first three.
            DG.Tweening.ShortcutExtensions.DOLocalMoveY(btn_obj.transform, -3 - 44 * (btn_index + 1), 0.1f);
            UnityEngine.UI.Button btn = btn_obj.GetComponent<UnityEngine.UI.Button>();
            nomal_btn_text_List[btn_index].color = _color[0];
            UnityEngine.UI.Image btn_img = btn_obj.GetComponent<UnityEngine.UI.Image>();
            btn_img.sprite = nomal_btn_spriteList[0];
            // Buttons up to Max_Difficulty are unlocked; the current one gets sprite and color 1,
            // the other unlocked ones 0, and locked ones 2.
            if (btn_index <= Game_Data.tribe.Max_Difficulty) {
                if (btn_index == currentNomalId) {
                    btn_img.sprite = nomal_btn_spriteList[1];
                    nomal_btn_text_List[btn_index].color = _color[1];
                } else {
                    btn_img.sprite = nomal_btn_spriteList[0];
                    nomal_btn_text_List[btn_index].color = _color[0];
                }
            } else {
                nomal_btn_text_List[btn_index].color = _color[2];
                btn_img.sprite = nomal_btn_spriteList[2];
            }
        }
        // The single difficulty button is hidden while the list is open and shown again by
        // close_nomal_btn_list.
        nomalBtnObj.SetActive(false);
        NOMAL_BTN_LIST_OPENSTATE = true;
    }
    private void close_nomal_btn_list() {
        if (!NOMAL_BTN_LIST_OPENSTATE) {
            return;
        }
        for (int btn_index = 0; btn_index < nomal_btnList.Count; btn_index++) {
            // obj is declared inside the loop, so each OnComplete lambda hides its own button and
            // not the last one.
            UnityEngine.GameObject obj = nomal_btnList[btn_index];
            obj.SetActive(true);
            // Each button tweens back to y 0 over 0.1 seconds and is only deactivated when its
            // tween completes.
            DG.Tweening.TweenSettingsExtensions.OnComplete(DG.Tweening.ShortcutExtensions.DOLocalMoveY(obj.transform, 0f, 0.1f), new DG.Tweening.TweenCallback(() => {
                obj.SetActive(false);
                return;
            } ));
        }
        nomalBtnObj.SetActive(true);
        NOMAL_BTN_LIST_OPENSTATE = false;
    }
    private void open_chat_panal() {
        // Arms the placeholder logic so the next empty value in OnChangeValue refills the input.
        isFinishingEditing = true;
        ChatPanl.SetActive(true);
        // The panel slides to y 0 over 0.5 seconds while the mask fades to alpha 0.3.
        DG.Tweening.ShortcutExtensions.DOLocalMoveY(ChatPanl.transform, 0f, 0.5f);
        ChatPanlMask.gameObject.SetActive(true);
        DG.Tweening.ShortcutExtensions46.DOFade(ChatPanlMask, 0.3f, 0.5f);
    }
    public void close_chat_panal() {
        // The panel slides back to y -450 and the mask fades to 0, each deactivated only when its
        // tween completes, so both stay visible during the animation.
        DG.Tweening.TweenSettingsExtensions.OnComplete(DG.Tweening.ShortcutExtensions.DOLocalMoveY(ChatPanl.transform, -450f, 0.5f), new DG.Tweening.TweenCallback(() => {
            ChatPanl.SetActive(false);
            return;
        } ));
        DG.Tweening.TweenSettingsExtensions.OnComplete(DG.Tweening.ShortcutExtensions46.DOFade(ChatPanlMask, 0f, 0.5f), new DG.Tweening.TweenCallback(() => {
            ChatPanlMask.gameObject.SetActive(false);
            return;
        } ));
    }
    public void chat_togo_btn_click(int id) {
        // Both tab lists must hold at least four entries; an id outside 0 to 3 leaves every tab
        // dark but is still stored.
        for (int tab_index = 0; tab_index < 4; tab_index++) {
            if (tab_index == id) {
                chat_togo_light_list[tab_index].SetActive(true);
                chat_togo_dark_list[tab_index].SetActive(false);
            } else {
                chat_togo_light_list[tab_index].SetActive(false);
                chat_togo_dark_list[tab_index].SetActive(true);
            }
        }
        current_chat_type = id;
    }
    public void send_massage() {
        close_nomal_btn_list();
        // The message is built from input_info before OnChangeValue clears it.
        CreateChatText();
        OnChangeValue(string.Empty);
    }
    public void OnChangeValue(string value) {
        // The placeholder is written once per arming: isFinishingEditing goes false here until
        // OnEndEdit or open_chat_panal sets it again.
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
        // An empty message is skipped only while isFinishingEditing is true; otherwise an empty
        // line is still added.
        if (string.IsNullOrEmpty(input_info) && isFinishingEditing) {
            return;
        }
        // The prefab is loaded from Resources on first use and kept in TextObj for later messages.
        if (TextObj == null) {
            TextObj = UnityEngine.Resources.Load("Prefabs/UI/chat_element") as UnityEngine.GameObject;
        }
        UnityEngine.GameObject chat_obj = UnityEngine.Object.Instantiate(TextObj);
        chat_obj.transform.parent = TextContaner;
        // Lines stack down from the mask's top edge: with a mask 400 high and 56 already used, y =
        // 200 - 56 - 14 = 130.
        chat_obj.transform.localPosition = new UnityEngine.Vector3(0f, TextContanerMask.rect.height / 2f - World_Chat_Contaner_Height - TextFontSize / 2f, 0f);
        world_chat_list.Add(chat_obj);
        UnityEngine.UI.Text chat_text = chat_obj.GetComponent<UnityEngine.UI.Text>();
        string type_name = string.Empty;
        string sender_name = string.Empty;
        int hour = System.DateTime.Now.Hour;
        int minute = System.DateTime.Now.Minute;
        int second = System.DateTime.Now.Second;
        // Each part is padded to two digits, so 9:05:07 becomes " (09:05:07)".
        string d_hour = hour < 10 ? "0" + hour : hour.ToString();
        string d_minute = minute < 10 ? "0" + minute : minute.ToString();
        string d_second = second < 10 ? "0" + second : second.ToString();
        string clock = " " + "(" + d_hour + ":" + d_minute + ":" + d_second + ")";
        // Chat types 0 to 3 each set a label, the sender prefix and a color; any other value
        // leaves the label and prefix empty and the prefab's color unchanged.
        switch (current_chat_type) {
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
        chat_text.text = type_name + sender_name + input_info + clock;
        World_Chat_Contaner_Height += chat_text.preferredHeight;
        // The container grows only once the lines pass its height minus half the new line; it is
        // then set to the total height and moved so its top lines up with the mask, for example
        // 500 and 400 give y 50.
        if (World_Chat_Contaner_Height > TextContaner.sizeDelta.y - chat_text.preferredHeight / 2f) {
            TextContaner.sizeDelta = new UnityEngine.Vector2(TextContaner.sizeDelta.x, World_Chat_Contaner_Height);
            TextContaner.localPosition = new UnityEngine.Vector2(0f, (TextContaner.rect.height - TextContanerMask.rect.height) / 2f);
        }
    }
    public void minMap_Onclick(int indext) {
        if (Define.UI_Root_mngr.is_loading_map()) {
            return;
        }
        if (Define.UI_Root_mngr.battle_mngr.combat_mngr.is_boss_mode()) {
            return;
        }
        // indext is the 0-based button index, so button 2 selects stage 3; choosing the current
        // stage does nothing.
        if (indext + 1 == Game_Data.current_map_area.stage_index) {
            return;
        }
        Game_Data.current_map_area.stage_index = indext + 1;
        // The selection marker sits 4 left of and 54 above the chosen button, the same offset used
        // in reset_min_map_btnList.
        SelectAnim.localPosition = new UnityEngine.Vector3(minMapBtnList[indext].transform.localPosition.x - 4f, minMapBtnList[indext].transform.localPosition.y + 54f);
        SeachExpText.text = string.Concat(new object[]{Game_Data.current_map_area.main_index, "-", Game_Data.current_map_area.stage_index, Language_manager.get_value(Define.string_type.Tip, "search")});
        string map_name_key = string.Format("map_{0:D}_name", Game_Data.current_map_area.main_index);
        current_map_name_text.text = Language_manager.get_value(Define.string_type.Ui, map_name_key) + "-" + Game_Data.current_map_area.stage_index;
        // Unlike the other map changes this passes false to switch_map, and the search state is
        // left for NetCallBack to reset.
        Define.UI_Root_mngr.battle_mngr.switch_map(false);
        Define.UI_Root_mngr.battle_mngr.NetCallBack -= NetCallBack;
        Define.UI_Root_mngr.battle_mngr.NetCallBack += NetCallBack;
        update_exp();
    }
    private void NetCallBack() {
        // Subscribed to battle_mngr.NetCallBack and also called from ask_for_drops_callback; it
        // restarts the countdown and disables the boss button.
        SeachPercent = 0f;
        SeachExpImg.fillAmount = 0f;
        SeachStateEnd = false;
        NextLevelBtn.gameObject.SetActive(false);
        BossBtn.gameObject.SetActive(true);
        bossbtn_img.sprite = bossbtn_unenable_sprite;
        boss_click_enable = false;
        BossBtnEffect.SetActive(false);
    }
    public void update_seach() {
        if (SeachStateEnd) {
            return;
        }
        // The cooldown key is main, difficulty and stage joined by underscores, for example
        // "2_1_3" for map 2, difficulty 1, stage 3.
        string cd_key = string.Concat(new object[]{Game_Data.current_map_area.main_index, "_", Game_Data.current_map_area.difficulty, "_", Game_Data.current_map_area.stage_index});
        int boss_cd = Base_Data.get_bossCd_bymapId(cd_key);
        // Time left is boss_cd_time plus the cooldown minus now; at zero or below, the boss is
        // ready.
        System.TimeSpan time_left = Game_Data.current_map_area.boss_cd_time.AddSeconds(boss_cd) - System.DateTime.Now;
        if (time_left <= System.TimeSpan.Zero) {
            SeachPercent = 100f;
            SeachStateEnd = true;
            SeachExpImg.fillAmount = 1f;
            NextLevelBtn.gameObject.SetActive(false);
            BossBtn.gameObject.SetActive(true);
            bossbtn_img.sprite = bossbtn_nomal_sprite;
            boss_click_enable = true;
            BossBtnEffect.SetActive(true);
            SearchTimeText.text = string.Empty;
            SeachExpText.text = string.Concat(new object[]{Game_Data.current_map_area.main_index, "-", Game_Data.current_map_area.stage_index, Language_manager.get_value(Define.string_type.Tip, "findtarget")});
        } else {
            // With a 60 second cooldown and 15 seconds left, SeachPercent is 0.25 and the bar
            // shows 0.75.
            SeachPercent = (float)time_left.TotalSeconds / boss_cd;
            SeachExpImg.fillAmount = 1f - SeachPercent;
            BossBtn.gameObject.SetActive(true);
            bossbtn_img.sprite = bossbtn_unenable_sprite;
            boss_click_enable = false;
            BossBtnEffect.SetActive(false);
            string time_left_text = time_left.ToString();
            // The first eight characters of the TimeSpan text are shown, for example "00:00:15"
            // from "00:00:15.1234567".
            SearchTimeText.text = time_left_text.Substring(0, 8);
            SeachExpText.text = string.Concat(new object[]{Game_Data.current_map_area.main_index, "-", Game_Data.current_map_area.stage_index, Language_manager.get_value(Define.string_type.Tip, "search")});
        }
        // The chat panel's copies of the search text, bar and timer follow whichever branch ran.
        ChatSeachExpText.text = SeachExpText.text;
        ChatSeachExpImg.fillAmount = SeachExpImg.fillAmount;
        ChatSearchTimeText.text = SearchTimeText.text;
    }
    private void Update() {
        // Runs every frame; update_seach returns at once after the countdown has ended.
        update_seach();
    }
    private void reset_min_map_btnList() {
        int difficulty_index = Game_Data.current_map_area.difficulty - 1;
        // next_level is the next playable level for this difficulty.
        int next_level = Game_Data.MaxMapLevel[difficulty_index] * 5 + Game_Data.MaxMinLevel[difficulty_index] - 5 + 1;
        for (int btn_index = 0; btn_index < 5; btn_index++) {
            // Button btn_index stands for level main_index*5 + btn_index - 4 and is enabled only up to level next_level.
            // For example, on map 2 the buttons are levels 6 to 10.
            int level = Game_Data.current_map_area.main_index * 5 + btn_index - 5 + 1;
            if (level <= next_level) {
                minMapBtnList[btn_index].interactable = true;
            } else {
                minMapBtnList[btn_index].interactable = false;
            }
        }
        // stage_index must be 1 to 5 here, since it indexes one of the five buttons.
        int current_stage = Game_Data.current_map_area.stage_index;
        SelectAnim.localPosition = new UnityEngine.Vector3(minMapBtnList[current_stage - 1].transform.localPosition.x - 4f, minMapBtnList[current_stage - 1].transform.localPosition.y + 54f);
    }
    public void boss_battle_result(bool win) {
        bool map_finished = false;
        int difficulty_index = Game_Data.current_map_area.difficulty - 1;
        // fought_level is the linear number of the stage just fought, and cleared_level is the furthest cleared level.
        int fought_level = Game_Data.current_map_area.main_index * 5 + Game_Data.current_map_area.stage_index - 5;
        int cleared_level = Game_Data.MaxMapLevel[difficulty_index] * 5 + Game_Data.MaxMinLevel[difficulty_index] - 5;
        int next_level = fought_level + 1;
        // A new record is saved only when the level fought is beyond the furthest cleared;
        // replaying an older level skips to the branches below.
        if (fought_level > cleared_level) {
            Game_Data.MaxMapLevel[difficulty_index] = Game_Data.current_map_area.main_index;
            Game_Data.MaxMinLevel[difficulty_index] = Game_Data.current_map_area.stage_index;
            switch (difficulty_index) {
            case 0:
                // (next_level+4)/5 is the map that holds level next_level, for example next_level=16 gives map 4. Level next_level is
                // unlocked only if that map exists; otherwise the unlock stays at fought_level.
                if (Base_Data.map_area.ContainsKey((next_level + 4) / 5)) {
                    Game_Data.CurrentUnlockLevel[0] = next_level;
                } else {
                    Game_Data.CurrentUnlockLevel[0] = fought_level;
                }
                // For example, fighting 2-5 gives fought_level 10 and next_level 11; if map 3
                // exists the unlock becomes 11, which is more than 10, so map_finished is set.
                if (Game_Data.current_map_area.stage_index == 5) {
                    // map_finished marks that the map is finished, so the next-map button is shown instead of
                    // moving to another stage.
                    if (Game_Data.CurrentUnlockLevel[0] > fought_level) {
                        map_finished = true;
                    }
                    // Finishing a map on difficulty 0 opens difficulty 1 up to the end of that
                    // map, for example level 10 after map 2.
                    Game_Data.CurrentUnlockLevel[1] = Game_Data.MaxMapLevel[difficulty_index] * 5;
                    if (Game_Data.tribe.Max_Difficulty < 1) {
                        // The first time, difficulty 1 starts at map 1 stage 0, which counts as
                        // cleared level 0, so its next playable level is 1.
                        Game_Data.MaxMapLevel[1] = 1;
                        Game_Data.MaxMinLevel[1] = 0;
                        Game_Data.tribe.Max_Difficulty = 1;
                    }
                } else {
                    // Outside the last stage, play moves on to the next stage of the same map.
                    Game_Data.current_map_area.stage_index += 1;
                }
                break;
            case 1:
                if (Game_Data.current_map_area.stage_index == 5) {
                    // Difficulty 1 finishes a map only if its own unlock level and difficulty 0's
                    // progress both lie beyond the level just fought.
                    if (Game_Data.CurrentUnlockLevel[1] > fought_level && Game_Data.MaxMapLevel[0] * 5 + Game_Data.MaxMinLevel[0] > fought_level) {
                        map_finished = true;
                    }
                    Game_Data.CurrentUnlockLevel[2] = Game_Data.MaxMapLevel[difficulty_index] * 5;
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
                    // The same rule as difficulty 1, checked against difficulty 1's progress; no
                    // further difficulty is opened.
                    if (Game_Data.CurrentUnlockLevel[2] > fought_level && Game_Data.MaxMapLevel[1] * 5 + Game_Data.MaxMinLevel[1] > fought_level) {
                        map_finished = true;
                    }
                } else {
                    Game_Data.current_map_area.stage_index += 1;
                }
                break;
            }
        } else if (Game_Data.current_map_area.stage_index == 5) {
            map_finished = true;
        } else {
            Game_Data.current_map_area.stage_index += 1;
        }
        // A finished map swaps the boss button for the next-map button; otherwise the countdown
        // and stage buttons are reset for the new stage.
        if (map_finished) {
            NextLevelBtn.gameObject.SetActive(true);
            BossBtn.gameObject.SetActive(false);
            BossBtnEffect.SetActive(false);
            NextLevelBtn.interactable = true;
        } else {
            SeachPercent = 0f;
            SeachExpImg.fillAmount = 0f;
            SeachStateEnd = false;
            currentMinMapId = Game_Data.current_map_area.stage_index;
            SeachExpText.text = string.Concat(new object[]{Game_Data.current_map_area.main_index, "-", Game_Data.current_map_area.stage_index, Language_manager.get_value(Define.string_type.Tip, "search")});
            bossbtn_img.sprite = bossbtn_unenable_sprite;
            boss_click_enable = false;
            reset_min_map_btnList();
            NextLevelBtn.gameObject.SetActive(false);
            BossBtn.gameObject.SetActive(true);
            BossBtnEffect.SetActive(false);
        }
        setmap_name();
    }
    public void setmap_name() {
        string map_name_key = string.Format("map_{0:D}_name", Game_Data.current_map_area.main_index);
        current_map_name_text.text = Language_manager.get_value(Define.string_type.Ui, map_name_key) + "-" + Game_Data.current_map_area.stage_index;
    }
    private void update_exp() {
        int main_index = Game_Data.current_map_area.main_index;
        int stage_index = Game_Data.current_map_area.stage_index;
        int difficulty = Game_Data.current_map_area.difficulty;
        // Both rates are looked up by main, stage and difficulty in map_area and shown with "/h"
        // appended.
        GoldCountText.text = Base_Data.map_area[main_index][stage_index][difficulty].gold_per_hour.ToString() + "/h";
        ExpCountText.text = Base_Data.map_area[main_index][stage_index][difficulty].exp_per_hour.ToString() + "/h";
    }
    private void setEnableTutoralEffect(bool enable) {
        BossBtnTutoralEffect.SetActive(enable);
    }
}
