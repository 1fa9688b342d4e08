using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes of the game as the Unity player loads them: each builder makes the objects and
/// components that the scene's scripts find or are handed, with the Inspector values they need.
/// </summary>
public static class Scenes
{
    /// <summary>The scene the player opens first.</summary>
    public const string FirstScene = "first";

    /// <summary>
    /// Registers a builder for the first scene and for every scene the code loads.
    /// </summary>
    public static void Register()
    {
        Scene(FirstScene, First);
        Scene("new_game", NewGame);
        Scene("login", Login);
        Scene("op", Op);
        Scene("main", Village);
    }

    static void Scene(string name, Action builder)
    {
        Host.RegisterScene(name, () =>
        {
            Console.WriteLine("[host] scene '" + name + "'");
            builder();
        });
    }

    // The first scene: XXX with Init_Data and its fcm text, and GameStatsManager (kept with XXX,
    // which Init_Data keeps, for every scene); and Audio_manager.
    static void First()
    {
        Init_Data init = Host.CreateSceneObject("XXX", typeof(Init_Data), typeof(GameStatsManager)).GetComponent<Init_Data>();
        init.fcm.AddComponent<Text>();
        init.fcm.SetActive(false);
        Host.CreateSceneObject("Audio_manager", typeof(Audio_manager), typeof(AudioListener));
    }

    static void NewGame()
    {
        // The loading bar starts empty.
        Host.CreateSceneObject("UI_Root", typeof(Root_Page)).GetComponent<Root_Page>().loading_bar_img.fillAmount = 0f;
        Preload preload = Host.CreateSceneObject("Preload", typeof(Preload)).GetComponent<Preload>();
        // The icon sheets are 1024 x 1024; the cell sizes give each sheet the cells its indexes
        // reach (materials up to 289, totems up to 64), 1029 in all.
        preload.hero_icon_size = Cell(128);
        preload.material_size = Cell(56);
        preload.item_size = Cell(128);
        preload.fish_size = Cell(128);
        preload.totem_size = Cell(120);
        preload.skill_size = Cell(128);
        preload.hero_small_size = Cell(128);
        preload.boss_icon_size = Cell(128);
        preload.seed_icon_size = Cell(128);
        preload.mood_icon_size = Cell(256);
        preload.hero_gallery_icon_size = Cell(128);
        preload.god_gallery_icon_size = Cell(256);
        preload.boss_gallery_icon_size = Cell(256);
        // One talent mark per talent count (0 to 3), one icon per arena rank (Define.rank_type).
        preload.talent_sp = Blanks(4);
        preload.pvp_rank_icon_list.AddRange(Blanks(Define.rank_type.Length));
    }

    static Vector2 Cell(float size)
    {
        return new Vector2(size, size);
    }

    static void Login()
    {
        GameObject root = Host.CreateSceneObject("UI_Root", typeof(Canvas));
        Tutorial(root);
        Login_manager login = Under(root, Host.CreateSceneObject("Login_manager", typeof(Login_manager))).GetComponent<Login_manager>();

        Server_select_manager select = Under(root, Host.CreateSceneObject("server_select_group", typeof(Server_select_manager))).GetComponent<Server_select_manager>();
        select.selected_server_obj.AddComponent<Text>();
        select.server_list_mask.SetActive(false);
        // One state sprite per status the list checks: 火爆, 顺畅, 拥挤.
        select.server_state_sprites.AddRange(new[] { Blank("server_hot"), Blank("server_smooth"), Blank("server_crowded") });
        login.server_select_group = Replace(login.server_select_group, select.gameObject);

        Name_input_controller tribe = Under(root, Host.CreateSceneObject("new_tribe_group", typeof(Name_input_controller))).GetComponent<Name_input_controller>();
        tribe.input_txt.AddComponent<InputField>();
        login.new_tribe_group = Replace(login.new_tribe_group, tribe.gameObject);

        Notice_menu_manager notice = Under(root, Host.CreateSceneObject("notice_group_obj", typeof(Notice_menu_manager))).GetComponent<Notice_menu_manager>();
        notice.obj = (GameObject)Resources.Load("Prefabs/UI/notice_element");
        // The detail's texts are inside it, so closing the detail hides them.
        Under(notice.detail_obj, notice.d_title.gameObject);
        Under(notice.detail_obj, notice.d_content.gameObject);
        notice.detail_obj.SetActive(false);
        login.notice_group_obj = Replace(login.notice_group_obj, notice.gameObject);
        login.notice_obj = Replace(login.notice_obj, notice.detail_obj);

        login.restpwd_group = Replace(login.restpwd_group, Under(root, Host.CreateSceneObject("restpwd_group", typeof(Resetpwd))));

        // Only the first screen shows; the other groups open as the player goes on.
        foreach (GameObject group in new[] { login.login_group, login.register_group, login.server_select_group, login.new_tribe_group, login.restpwd_group, login.notice_group_obj })
            group.SetActive(false);
    }

    static void Op()
    {
        Host.CreateSceneObject("CG", typeof(CG));
    }

    static void Village()
    {
        GameObject root = Host.CreateSceneObject("UI_Root", typeof(Canvas));
        Tutorial(root);
        UI_Root_manager ui = Under(root, Host.CreateSceneObject("UI_Root_manager", typeof(UI_Root_manager))).GetComponent<UI_Root_manager>();
        ui.gameObject.AddComponent<Red_Dot_manager>();
        // The hero and item lists that Scroll_List_controller lays out in the formation, totem and
        // other menus: a GridLayoutGroup (which makes the list a RectTransform) and the container.
        foreach (GameObject list in new[] { ui.hero_element_list, ui.item_element_list })
        {
            list.AddComponent<GridLayoutGroup>();
            list.AddComponent<Scroll_list_element_container>();
        }
        ui.Pvp_Win_layer = Replace(ui.Pvp_Win_layer, Part<Pvp_Win_manager>(ui, "Pvp_Win_layer").gameObject);
        ui.Pvp_Lose_layer = Replace(ui.Pvp_Lose_layer, Part<Pvp_Lose_manager>(ui, "Pvp_Lose_layer").gameObject);
        ui.tuanmie_layer = Replace(ui.tuanmie_layer, Part<Battle_Lose_manager>(ui, "tuanmie_layer").gameObject);
        ui.tuanmie_layer.GetComponent<Battle_Lose_manager>().is_battle_layer = false;
        ui.manual_battle_obj = Replace(ui.manual_battle_obj, ui.manual_mngr.gameObject);
        ManualBattle(ui.manual_mngr);
        // The manual battle and the PVP log show only in those fights; the village shows first.
        ui.manual_battle_obj.SetActive(false);
        ui.pvp_info_mngr.gameObject.SetActive(false);
        ui.battle_mngr.battle_camera.AddComponent<tk2dCamera>();
        ui.battle_mngr.battle_camera.SetActive(false);
        // The arena's timer text is inside the timer that an arena fight shows and others hide.
        Under(ui.battle_mngr.combat_mngr.pvp_timer_obj, ui.battle_mngr.combat_mngr.pvp_timer_txt.gameObject);
        // Battle_menu_manager finds the battle background by this name.
        ui.battle_mngr.bg_mngr.name = "Battle_BG_manager";

        Shortcut_button_manager shortcuts = ui.shortcut_mngr;
        for (int i = 0; i < 5; i++)
        {
            shortcuts.shortcut_ctl.Add(Part<Short_Cut_controller>(shortcuts, "shortcut_ctl[" + i + "]"));
            shortcuts.gary_sprite_list.Add(Blank("gary_" + i));
        }
        Home_Character_manager characters = ui.home_mngr.char_mngr;
        characters.carrot_list = new List<SpriteRenderer>();
        for (int i = 0; i < 6; i++)
            characters.carrot_list.Add(Part<SpriteRenderer>(characters, "carrot_list[" + i + "]"));
    }

    // The manual (boss) battle: its clips, result layers, and the panel's sprite sets, note, god
    // and fever-bar buttons.
    static void ManualBattle(Manual_Battle_manager manual)
    {
        manual.note_clip = new AudioClip[4];
        manual.player_fever_clip = new AudioClip[8];
        manual.computer_fever_clip = new AudioClip[8];
        manual.Boss_Win_Layer = Replace(manual.Boss_Win_Layer, Part<Battle_Win_manager>(manual, "Boss_Win_Layer").gameObject);
        manual.Boss_Lose_Layer = Replace(manual.Boss_Lose_Layer, Part<Battle_Lose_manager>(manual, "Boss_Lose_Layer").gameObject);
        Battle_Win_manager win = manual.Boss_Win_Layer.GetComponent<Battle_Win_manager>();
        for (int i = 0; i < 6; i++)
            win.item_lists.Add(Part<battle_item_element>(win, "item_lists[" + i + "]"));

        Manual_Panel_manager panel = manual.panel_mngr;
        panel.manual_mngr = manual;
        panel.btn_pressed_sprite = Blanks(4);
        panel.btn_unpressed_sprite = Blanks(4);
        panel.god_highlight_sprite = Blanks(14);
        panel.god_lowlight_sprite = Blanks(14);
        panel.bg_bottom_sprite = Blanks(3);
        panel.bg_up_sprite = Blanks(6);
        panel.pause_sprite = Blanks(3);
        panel.power_bar_sprite = Blanks(2);
        panel.num_txt_sprite = Blanks(10);
        for (int i = 0; i < 4; i++)
        {
            Image note = Part<Image>(panel, "note_btn_obj_list[" + i + "]");
            panel.note_btn_obj_list.Add(note.gameObject);
            panel.note_btn_img_list.Add(note);
            panel.note_btn_effect_img_list.Add(Part<Image>(note, "effect"));
        }
        for (int i = 0; i < 3; i++)
        {
            panel.full_bar_effect_obj_list.Add(Part<Transform>(panel, "full_bar_effect_obj_list[" + i + "]").gameObject);
            panel.god_btn_img_list.Add(Part<Image>(panel, "god_btn_img_list[" + i + "]"));
            panel.god_effect_obj_list.Add(Part<Transform>(panel, "god_effect_obj_list[" + i + "]").gameObject);
        }
    }

    // The tutorial overlay, hidden until a tutorial step shows; one head portrait per
    // Headicon_Type of the tutorial steps. A step's parts are inside the overlay, so ending the
    // tutorial (hiding Panal) hides them.
    static void Tutorial(GameObject root)
    {
        TutoralManager tutorial = Under(root, Host.CreateSceneObject("TutoralManager", typeof(TutoralManager))).GetComponent<TutoralManager>();
        tutorial.headicon_list.Add(Blank("headicon_1"));
        foreach (Component part in new Component[] { tutorial.smart_mask, tutorial.TutoralTextBg, tutorial.headImg, tutorial.infoText, tutorial.BgButton })
            Under(tutorial.Panal, part.gameObject);
        Under(tutorial.Panal, tutorial.fingerAnim);
        tutorial.Panal.SetActive(false);
    }

    static T Part<T>(Component owner, string name) where T : Component
    {
        return Under(owner.gameObject, Host.CreateSceneObject(name, typeof(T))).GetComponent<T>();
    }

    static Sprite Blank(string name)
    {
        Sprite sprite = Sprite.Create(new Texture2D(64, 64), new Rect(0f, 0f, 64f, 64f), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    static Sprite[] Blanks(int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++) sprites[i] = Blank("sprite_" + i);
        return sprites;
    }

    static GameObject Under(GameObject parent, GameObject child)
    {
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    // Hands a field the scene object built for it, in place of the blank child the wiring gave.
    static GameObject Replace(GameObject blank, GameObject built)
    {
        if (blank != built)
        {
            blank.SetActive(false);
            UnityEngine.Object.Destroy(blank);
        }
        return built;
    }
}
