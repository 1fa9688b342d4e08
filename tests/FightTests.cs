using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FightTests : IDisposable
{
    private readonly ServerStandIn server = new ServerStandIn();
    private readonly string dataPath = Path.Combine(Path.GetTempPath(), "fight-tests-" + Guid.NewGuid().ToString("N"));
    private readonly Dictionary<FieldInfo, object> saved = new Dictionary<FieldInfo, object>();
    private string savedUrl;
    private UI_Root_manager ui;

    public FightTests()
    {
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        Host.Reset();
        PlayerPrefs.DeleteAll();
        server.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
        Define.has_call_back = true;

        // The first scene's objects and what Init_Data sets up, then the new_game scene, which
        // loads the icons and the battle music and goes on to login.
        GameObject xxx = Host.CreateSceneObject("XXX");
        UnityEngine.Object.DontDestroyOnLoad(xxx);
        Host.CreateSceneObject("Audio_manager", typeof(Audio_manager));
        Audio_manager.Ins().set_clip_dictionary();
        Single<BuffManager>(xxx);
        Single<ResourcesManager>(xxx);
        Single<FightManager>(xxx);
        Base_Data.base_data.init();
        for (int i = 0; i < 100 && Base_Data.skill.Count == 0; i++) Host.Step(0.02f);
        Language_manager.language_data.init();
        server.LoadReplies(ServerStandIn.DefaultRepliesFolder);
        Host.RegisterScene("new_game", NewGame);
        Host.RegisterScene("login", () => { });
        Application.LoadLevel("new_game");
        StepUntil(() => Application.loadedLevelName == "login");

        // The player as the login left him: three heroes in the army and the arena, every
        // tutorial done. The player's data is static, so the old one is kept and put back after.
        foreach (Type type in new[] { typeof(Game_Data), typeof(Define) })
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
                if (!field.IsLiteral && !field.IsInitOnly) saved[field] = field.GetValue(null);
        savedUrl = GameSetting.GameHttpUrl;
        GameSetting.GameHttpUrl = "http://127.0.0.1:9002/default.ashx";
        Game_Data.tribe = new Tribe { level = 1 };
        Game_Data.warehouse_stock = new Stock();
        Game_Data.heroes = new Dictionary<int, Hero>();
        Game_Data.the_army_hero_index = new List<int> { 1, 2, 3 };
        Game_Data.the_arena_hero_index = new List<int> { 1, 2, 3 };
        for (int i = 1; i <= 3; i++)
            Game_Data.heroes[i] = new Hero(i, 5) { is_for_battle = true, skill_level = new List<int> { 1, 1, 1 } };
        Game_Data.tutor_data = new Dictionary<Define.Tutoral_Type, TutoralSData>();
        foreach (Define.Tutoral_Type type in Enum.GetValues(typeof(Define.Tutoral_Type)))
            Game_Data.tutor_data[type] = new TutoralSData { step = 99 };
        Game_Data.daliytask = new Dictionary<int, DaliyTask>();
        foreach (Define.DaliyTaskType type in Enum.GetValues(typeof(Define.DaliyTaskType)))
            Game_Data.daliytask[(int)type] = new DaliyTask { id = (int)type };
        Game_Data.forevertask = new Dictionary<int, ForeverTask>();
        Game_Data.pass_level = new Dictionary<int, int>();
        Game_Data.current_map_area = new Map_Area(1, 1, 1);
        Game_Data.MaxMapLevel = new[] { 1, 0, 0 };
        Game_Data.MaxMinLevel = new[] { 1, 0, 0 };
        // Far enough for the arena to be open.
        Game_Data.CurrentUnlockLevel = new[] { 25, 0, 0 };
        Game_Data.fields = new List<Field>();
        for (int i = 0; i < 6; i++) Game_Data.fields.Add(new Field());
        Game_Data.gods = new Dictionary<int, God> { { 4, new God(10, 1) } };
        Game_Data.current_gods = new List<int> { 4, -1, -1 };
        Game_Data.pvp_target_Data = new Dictionary<int, Pvp_target_Data>();
        Define.is_god_releasing_skill = false;
        Define.current_boss = new List<FightUnit>();
        Define.monster_drops = new Queue<string>();

        // What the battle asks while a test looks elsewhere: no boss search time left over, waves
        // that drop nothing, a boss win that pays nothing, and the boss gallery stored.
        server.SetReply(1054, "double 0");
        server.SetReply(1055, "string 0|0\nbyte 0");
        server.SetReply(1069, "string ");
        server.SetReply(1108, "");
        Host.RegisterScene("main", Main);
        Application.LoadLevel("main");
        Host.Step(0.02f);
    }

    public void Dispose()
    {
        // A reply still on its way would land in the next test.
        for (int i = 0; i < 100 && !Define.has_call_back; i++)
        {
            Host.Step(0.05f);
            System.Threading.Thread.Sleep(5);
        }
        // As on the way back to login: the menu and pop-up state is static and would outlive the scene.
        ui.clean_all();
        server.Dispose();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        Host.Reset();
        foreach (KeyValuePair<FieldInfo, object> field in saved)
            field.Key.SetValue(null, field.Value);
        GameSetting.GameHttpUrl = savedUrl;
        Directory.Delete(dataPath, true);
    }

    private static T Single<T>(GameObject root) where T : Singleton<T>
    {
        T t = root.AddComponent<T>();
        t.SetInstance(t);
        t.Init();
        return Singleton<T>.GetInstance();
    }

    private static void NewGame()
    {
        Host.CreateSceneObject("UI_Root", typeof(Root_Page));
        Preload preload = Host.CreateSceneObject("Preload", typeof(Preload)).GetComponent<Preload>();
        preload.hero_icon_size = preload.item_size = preload.fish_size = preload.skill_size = preload.hero_small_size
            = preload.boss_icon_size = preload.seed_icon_size = preload.hero_gallery_icon_size = new Vector2(128, 128);
        preload.material_size = new Vector2(56, 56);
        preload.totem_size = new Vector2(120, 120);
        preload.mood_icon_size = preload.god_gallery_icon_size = preload.boss_gallery_icon_size = new Vector2(256, 256);
        preload.pvp_rank_icon_list.AddRange(Art(6));
    }

    // The main scene's battle side: the UI root with its battle, manual-battle and result layers,
    // and the Inspector values their scripts read.
    private void Main()
    {
        GameObject canvas = Host.CreateSceneObject("UI_Root", typeof(Canvas));
        Under(canvas.transform, Host.CreateSceneObject("TutoralManager", typeof(TutoralManager))).GetComponent<TutoralManager>().Panal.SetActive(false);
        ui = Under(canvas.transform, Host.CreateSceneObject("UI_Root_manager", typeof(UI_Root_manager))).GetComponent<UI_Root_manager>();
        ui.home_mngr.gameObject.SetActive(false);
        Shortcut_button_manager shortcuts = ui.shortcut_mngr;
        for (int i = 0; i < 5; i++)
            shortcuts.shortcut_ctl.Add(Under(shortcuts.transform, Host.CreateSceneObject("shortcut", typeof(Short_Cut_controller))).GetComponent<Short_Cut_controller>());
        shortcuts.gary_sprite_list.AddRange(Art(5));
        ui.hero_element_list.AddComponent<Scroll_list_element_container>();
        ui.item_element_list.AddComponent<Scroll_list_element_container>();
        ui.pvp_info_mngr.gameObject.SetActive(false);
        ui.Pvp_Win_layer = Layer(ui.Pvp_Win_layer, typeof(Pvp_Win_manager));
        ui.Pvp_Lose_layer = Layer(ui.Pvp_Lose_layer, typeof(Pvp_Lose_manager));
        ui.tuanmie_layer = Layer(ui.tuanmie_layer, typeof(Battle_Lose_manager));
        ui.tuanmie_layer.GetComponent<Battle_Lose_manager>().is_battle_layer = false;

        Manual_Battle_manager manual = ui.manual_mngr;
        ui.manual_battle_obj = manual.gameObject;
        manual.gameObject.SetActive(false);
        manual.note_clip = new AudioClip[4];
        manual.player_fever_clip = new AudioClip[7];
        manual.computer_fever_clip = new AudioClip[7];
        manual.Boss_Win_Layer = Layer(manual.Boss_Win_Layer, typeof(Battle_Win_manager));
        manual.Boss_Lose_Layer = Layer(manual.Boss_Lose_Layer, typeof(Battle_Lose_manager));
        Battle_Win_manager win = manual.Boss_Win_Layer.GetComponent<Battle_Win_manager>();
        for (int i = 0; i < 6; i++)
            win.item_lists.Add(Under(win.transform, Host.CreateSceneObject("item", typeof(battle_item_element))).GetComponent<battle_item_element>());

        Manual_Panel_manager panel = manual.panel_mngr;
        panel.manual_mngr = manual;
        panel.btn_pressed_sprite = panel.btn_unpressed_sprite = Art(4);
        panel.god_highlight_sprite = panel.god_lowlight_sprite = Art(14);
        panel.bg_bottom_sprite = panel.pause_sprite = Art(3);
        panel.bg_up_sprite = Art(6);
        panel.power_bar_sprite = Art(2);
        panel.num_txt_sprite = Art(10);
        for (int i = 0; i < 4; i++)
        {
            GameObject note = Under(panel.transform, Host.CreateSceneObject("note_btn", typeof(Image)));
            panel.note_btn_obj_list.Add(note);
            panel.note_btn_img_list.Add(note.GetComponent<Image>());
            panel.note_btn_effect_img_list.Add(Under(note.transform, Host.CreateSceneObject("effect", typeof(Image))).GetComponent<Image>());
        }
        for (int i = 0; i < 3; i++)
        {
            panel.full_bar_effect_obj_list.Add(Under(panel.transform, Host.CreateSceneObject("full_bar_effect")));
            panel.god_btn_img_list.Add(Under(panel.transform, Host.CreateSceneObject("god_btn", typeof(Image))).GetComponent<Image>());
            panel.god_effect_obj_list.Add(Under(panel.transform, Host.CreateSceneObject("god_effect")));
        }
    }

    private static GameObject Under(Transform parent, GameObject child)
    {
        child.transform.SetParent(parent, false);
        return child;
    }

    // A result layer built with its script, in place of the blank object the wiring gave.
    private static GameObject Layer(GameObject blank, Type script)
    {
        GameObject layer = Under(blank.transform.parent, Host.CreateSceneObject(blank.name, script));
        UnityEngine.Object.Destroy(blank);
        layer.SetActive(false);
        return layer;
    }

    private static Sprite[] Art(int count)
    {
        Sprite[] art = new Sprite[count];
        for (int i = 0; i < count; i++) art[i] = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), Vector2.zero);
        return art;
    }

    private static int Seeds()
    {
        int count;
        return Game_Data.warehouse_stock.items.TryGetValue(501, out count) ? count : 0;
    }

    private static void StepUntil(Func<bool> done, int realSeconds = 20)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done() && watch.Elapsed < TimeSpan.FromSeconds(realSeconds))
        {
            Host.Step(0.05f);
            System.Threading.Thread.Sleep(1);
        }
        Assert.True(done());
    }

    // Opens the adventure as Op_menu's button does and, once the boss search is over, calls the boss.
    private void CallTheBoss()
    {
        server.SetReply(1054, "double 400");
        server.SetReply(1068, "");
        ui.get_current_menu_manager<Op_menu_manager>().switch_to_battle_menu();
        RiskMenu risk = ui.get_current_menu_manager<RiskMenu>();
        StepUntil(() => risk.BossBtnEffect.activeSelf && Define.has_call_back);
        risk.BossBattal_OnClick();
        StepUntil(() => Define.current_boss.Count > 0);
        Assert.True(Define.is_manual_mode);
    }

    [Fact]
    public void Adventure_fights_waves_of_monsters_and_the_chest_brings_their_drops_home()
    {
        server.SetReply(1055, "string 120|60|1_501-2\nbyte 0");
        int gold = Game_Data.tribe.gold;
        int seeds = Seeds();
        ui.get_current_menu_manager<Op_menu_manager>().switch_to_battle_menu();
        Assert.NotNull(ui.get_current_menu_manager<RiskMenu>());

        StepUntil(() => Game_Data.tribe.gold == gold + 120, 30);
        Assert.Equal(seeds + 2, Seeds());
    }

    [Fact]
    public void The_map_list_opens_the_next_area_once_its_forerunner_is_cleared_and_the_battle_moves_there()
    {
        Game_Data.MaxMinLevel[0] = 5;
        List<FightUnit> enemies = Singleton<FightManager>.GetInstance().enemyGroup.fightUnits;
        ui.get_current_menu_manager<Op_menu_manager>().switch_to_battle_menu();
        StepUntil(() => Define.has_call_back && enemies.Count > 0);
        ui.get_current_menu_manager<RiskMenu>().SelectMap_OnClick();
        Transform areas = ui.get_current_menu_manager<map_select_menu_manager>().elastic_container_obj.transform;
        Assert.Equal(2, areas.childCount);

        map_item second = areas.GetChild(1).GetComponent<map_item>();
        Assert.False(second.locked.activeSelf);
        MyButton.Get(second.gameObject).OnPointerClick(null);
        Assert.Equal(2, Game_Data.current_map_area.main_index);
        Assert.Equal(1, Game_Data.current_map_area.stage_index);
        Assert.NotNull(ui.get_current_menu_manager<RiskMenu>());

        Assert.Empty(enemies);
        StepUntil(() => enemies.Count > 0);
        Assert.All(enemies, e => Assert.Contains(e.fightUnitAttribute.id, new[] { 502, 503 }));
        // The area's background: terrain 2's two layers.
        Transform background = ui.battle_mngr.bg_mngr.transform;
        Assert.Equal(2, background.childCount);
        Assert.Equal(1, background.GetChild(0).childCount);
        Assert.Equal("forest_2_1(Clone)", background.GetChild(0).GetChild(0).name);
    }

    [Fact]
    public void Beating_the_stage_boss_pays_the_reward_and_opens_the_next_stage()
    {
        server.SetReply(1069, "string 300|40|2_5-1");
        Game_Data.MaxMinLevel[0] = 0;
        // The last age, so the win does not go on to an age advance.
        Game_Data.tribe.age = Define.Tribe_age.Medieval_Age;
        int gold = Game_Data.tribe.gold;
        int material = Game_Data.warehouse_stock.materials[5];
        CallTheBoss();

        StepUntil(() => Game_Data.current_map_area.stage_index == 2, 30);
        Assert.Equal(gold + 300, Game_Data.tribe.gold);
        Assert.Equal(material + 1, Game_Data.warehouse_stock.materials[5]);
        Assert.Equal(new[] { 1, 0, 0 }, Game_Data.MaxMinLevel);
        Assert.Equal(2, Game_Data.CurrentUnlockLevel[0]);
        Assert.Equal(1L, Define.boss_gallery & 1L);
        StepUntil(() => !Define.is_manual_mode);
    }

    [Fact]
    public void Every_god_skill_freezes_the_fight_for_its_show_and_then_lets_it_go_on()
    {
        CallTheBoss();
        // The clock first, while the boss still stands; the other gods' blows end the fight.
        foreach (int type in new[] { 10, 1, 2, 3, 4, 5, 6, 7, 8, 9, 11, 12, 13 })
        {
            Game_Data.gods[4] = new God(type, 1);
            ui.manual_mngr.add_fever(100);
            ui.manual_mngr.god_btn_pressed(0);
            Assert.True(Define.is_god_releasing_skill);
            Assert.Equal(0.00001f, Time.timeScale);

            StepUntil(() => !Define.is_god_releasing_skill);
            Assert.Equal(1f, Time.timeScale);
            if (type == 10)
                Assert.All(Define.current_boss, boss => Assert.True(boss.attackSpeedRateBuff < 0f));
        }
    }

    [Fact]
    public void A_raid_costs_diamonds_and_brings_its_haul_home()
    {
        server.SetReply(1067, "int 1");
        server.SetReply(1066, "string 500|80|1_501-3");
        Game_Data.tribe.diamond = 50;
        int gold = Game_Data.tribe.gold;
        int seeds = Seeds();
        ui.get_current_menu_manager<Op_menu_manager>().switch_to_battle_menu();
        StepUntil(() => Define.has_call_back);

        ui.get_current_menu_manager<RiskMenu>().Raids_OnClick();
        StepUntil(() => ui.has_popmenu_active());
        // The second raid of the day costs StrikeCost's second row: 10 diamonds.
        ui.open_popmenu_and_get_manager<Tip_popmenu>(Define.UI_popmenu.Tip_popmenu).ok_click();
        StepUntil(() => Game_Data.tribe.diamond == 40);

        Riad_popmenu haul = ui.open_popmenu_and_get_manager<Riad_popmenu>(Define.UI_popmenu.saodang_popmenu);
        Assert.Equal("1", haul.timeText.text);
        Assert.Equal(gold + 500, Game_Data.tribe.gold);
        Assert.Equal(seeds + 3, Seeds());
    }

    [Fact]
    public void With_the_days_raids_used_up_a_tip_says_so_and_no_timeout_follows()
    {
        server.SetReply(1067, "int 3");
        WarningManager.getInstance().ok_click();
        ui.get_current_menu_manager<Op_menu_manager>().switch_to_battle_menu();
        StepUntil(() => Define.has_call_back);

        ui.get_current_menu_manager<RiskMenu>().Raids_OnClick();
        StepUntil(() => GameObject.Find("UI_Root").GetComponentInChildren<Text_tip>() != null);
        Assert.Equal("No raids left today3", GameObject.Find("UI_Root").GetComponentInChildren<Text_tip>().info.text);
        Assert.False(ui.has_popmenu_active());
        for (float t = 0f; t < TimeOutManager.time_out + 1f; t += 0.05f)
        {
            Host.Step(0.05f);
            System.Threading.Thread.Sleep(1);
        }
        Assert.Null(WarningManager.getInstance().current);
    }

    [Fact]
    public void An_arena_challenge_fights_the_rivals_army_and_records_the_win()
    {
        server.SetReply(1060, "int 12\nint 0");
        server.SetReply(1059, "double 0\nint 0\nint 1\nbegin\nint 7\nstring Rival\nint 500\nstring 1\nint 0\nint 2\nend");
        server.SetReply(1061, string.Join("\n", "int 0", "int 0", "int 0", "int 1",
            "begin", "int 7", "int 11", "string Brute", "int 1", "int 1", "int 0", "int 0", "int 0", "int 0",
            "int 0", "int 0", "int 0", "int 0", "int 0", "double 0", "end", "int 0", "int 0", "int 0"));
        server.SetReply(1058, "int 830");
        Game_Data.tribe.WinPoints = 800;
        ui.shortcut_mngr.switch_to_submenu("pvp_main_menu");
        StepUntil(() => Game_Data.pvp_target_Data.Count == 1 && Define.has_call_back);

        ui.get_current_menu_manager<pvp_main_menu_manager>().enter_pvp();
        pvp_item rival = ui.get_current_menu_manager<PVP_menu_manager>().item_list[0];
        Assert.Equal("Rival", rival.NameText.text);
        MyButton.Get(rival.Button_Challenge).OnPointerClick(null);
        StepUntil(() => Game_Data.tribe.WinPoints == 830, 30);

        Assert.Equal(1, Game_Data.pvp_target_Data[7].WinDetailInfo);
        Assert.True(rival.winObj.activeSelf);
        StepUntil(() => !Define.is_pvp_fighting);
    }
}
