/*
 * Drives the single-hero detail screen: init_menu stores the hero and redraws every panel (model,
 * skills, totems, evolve label, attributes, buttons, talent), and the same call is reused after an
 * upgrade, when paging and when the panel is re-enabled. Player actions either open another
 * submenu or popup and pass it the hero through its init, or send a network request. Each request
 * is gated by the shared Define.has_call_back flag and the TimeOutManager timer, and its callback
 * applies the result to Game_Data and clears both again. Every handler reads the hero field, so
 * init_menu must run before any button is used.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

/// <summary>
/// Inspector lists are indexed by slot: three skill and totem slots, four evolve labels, one
/// attribute text per Attribute_type value in enum order, and four dismiss sprites.
/// </summary>
public class Hero_information_manager : MonoBehaviour
{
    public GameObject btn_feed;

    public Text name_txt;
    public Text power_txt;
    public Text level_txt;

    public GameObject upgrade_btn;
    public GameObject evolve_btn;

    public GameObject btn_mask;

    public Image dismiss_img;

    public Text upgrade_gold_txt;
    public Text upgrade_exp_txt;

    public GameObject upgrade_effect;

    /// <summary>
    /// Current hero; it stays null until init_menu runs, and OnEnable skips redrawing while it is
    /// null.
    /// </summary>
    private Hero hero;
    /// <summary>
    /// Model instance of the current hero, destroyed and recreated on each refresh_display call so
    /// only one exists under this panel.
    /// </summary>
    private GameObject hero_obj;

    public Image talent_img;//获取天赋图片
    public List<Image> skill_img_list = new List<Image>();
    public List<Image> totem_img_list = new List<Image>();
    public List<GameObject> skill_level_list = new List<GameObject>();
    public List<GameObject> skill_tip_list = new List<GameObject>();

    public List<Text> skill_level_txt_list = new List<Text>();

    public List<GameObject> evolve_btn_list = new List<GameObject>();
    public List<Text> evolve_txt_list = new List<Text>();

    public List<Text> attribute_value_txt_list = new List<Text>();
    public List<Text> attribute_value_add_txt_list = new List<Text>();

    /// <summary>
    /// Cost text colours: origion_color when the tribe can pay, red_color when it cannot.
    /// </summary>
    Color origion_color = Common.set_color_by_int(255, 255, 200, 255);
    Color red_color = Common.set_color_by_int(161,0,0,255);
    public List<Sprite> talent_large_list = new List<Sprite>();

    public List<Sprite> dismiss_sp_list = new List<Sprite>();

    //底部属性点击
    bool switch_state ;

    /// <summary>
    /// Redraws everything for new_hero; the feed button is only shown once the Fish menu is
    /// unlocked according to Common.get_menu_state.
    /// </summary>
    public void init_menu(Hero new_hero)
    {
        hero = new_hero;

        refresh_display();

        //刷新技能
        refresh_skills();
        //刷新图腾
        refresh_totems();

        refresh_evolve_btn();
        refresh_attributes();

        refresh_btn_state();
        refresh_talent();

        if (Common.get_menu_state(Define.UI_submenu.Fish_menu))
        {
            btn_feed.SetActive(true);
        }
        else
        {
            btn_feed.SetActive(false);
        }
    }

    #region 左侧按钮相关

    void refresh_display()
    {
        name_txt.text = hero.name;
        level_txt.text = "lv." + hero.level;

        if (hero_obj != null)
        {
            Destroy(hero_obj);
        }

        // The prefab path is built from the creature's name_key in lower case. Layer 5 is Unity's
        // built-in UI layer, and the model is placed at (0, 36, -1) relative to this panel.
        hero_obj = Instantiate(Resources.Load("Prefabs/Creature/Hero/" + Base_Data.creature[hero.type].name_key.ToLower()) as GameObject);
        hero_obj.layer = 5;
        hero_obj.transform.SetParent(transform);
        hero_obj.transform.localPosition = Common.set_v3(0, 36, -1);

        // While any popup is open the new model starts hidden; set_hero_obj can show it again.
        if(Define.UI_Root_mngr.has_popmenu_active())
        {
            hero_obj.SetActive(false);
        }
    }

    /// <summary>
    /// Fills three skill slots. A slot past the creature's skill_list is locked, and a slot whose
    /// skill_level is 0 shows a plus icon. Otherwise the slot shows the skill icon and its level,
    /// plus a tip marker when tribe skill points cover get_skill_up_cost and the level is below
    /// Max_skill_level. Example: a creature with two skills shows slot 2 locked.
    /// </summary>
    private void refresh_skills()
    {
        for (int i = 0; i < 3; i++)
        {
            if (i < Base_Data.creature[hero.type].skill_list.Count)
            {
                if (hero.skill_level[i] != 0)
                {
                    int skill_type = Base_Data.creature[hero.type].skill_list[i];
                    int icon_index = Base_Data.skill[skill_type].icon_index;
                    skill_img_list[i].sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SKILL, icon_index);

                    skill_level_list[i].SetActive(true);
                    skill_level_txt_list[i].text = hero.skill_level[i].ToString();

                    if (Game_Data.tribe.skillpoint >= hero.get_skill_up_cost(i) && hero.skill_level[i] < Define.Max_skill_level)
                    {
                        skill_tip_list[i].SetActive(true);
                    }
                    else
                    {
                        skill_tip_list[i].SetActive(false);
                    }
                }
                else
                {
                    skill_tip_list[i].SetActive(false);
                    skill_img_list[i].sprite = Preload.getInstance().get_item_ui_element_sprite("item_plus");

                    skill_level_list[i].SetActive(false);
                }
            }
            else
            {
                skill_tip_list[i].SetActive(false);
                skill_img_list[i].sprite = Preload.getInstance().get_item_ui_element_sprite("item_lock");

                skill_level_list[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// A totem type of 0 marks an empty slot. Empty slots show a lock until Totem_equip_menu is
    /// unlocked, and a plus icon after that.
    /// </summary>
    private void refresh_totems()
    {
        for (int i = 0; i < 3; i++)
        {
            if (hero.totem_list[i].type != 0)
            {
                totem_img_list[i].sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM, Base_Data.totem[hero.totem_list[i].type].icon_index);
            }
            else
            {
                if (!Common.get_menu_state(Define.UI_submenu.Totem_equip_menu))
                {
                    totem_img_list[i].sprite = Preload.getInstance().get_item_ui_element_sprite("item_lock");
                }
                else
                {
                    totem_img_list[i].sprite = Preload.getInstance().get_item_ui_element_sprite("item_plus");
                }
            }
        }
    }

    /// <summary>
    /// Hides all four evolve labels, then shows at most one with the creature's localized name.
    /// Index 3 is used for type 1; otherwise the first matching tag in the order Zhanshi, Gongjian,
    /// Fashi picks index 0, 1 or 2, and no label shows if none match.
    /// </summary>
    void refresh_evolve_btn()
    {
        foreach (GameObject obj in evolve_btn_list)
        {
            obj.SetActive(false);
        }

        if (hero.type == 1)
        {
            evolve_btn_list[3].SetActive(true);
            evolve_txt_list[3].text = Language_manager.get_value(Define.string_type.Creature, Base_Data.creature[hero.type].name_key);
        }
        else if (Base_Data.creature[hero.type].has_tag(Define.Tag_type.kZhanshi))
        {
            evolve_btn_list[0].SetActive(true);
            evolve_txt_list[0].text = Language_manager.get_value(Define.string_type.Creature, Base_Data.creature[hero.type].name_key);
        }
        else if (Base_Data.creature[hero.type].has_tag(Define.Tag_type.kGongjian))
        {
            evolve_btn_list[1].SetActive(true);
            evolve_txt_list[1].text = Language_manager.get_value(Define.string_type.Creature, Base_Data.creature[hero.type].name_key);
        }
        else if (Base_Data.creature[hero.type].has_tag(Define.Tag_type.kFashi))
        {
            evolve_btn_list[2].SetActive(true);
            evolve_txt_list[2].text = Language_manager.get_value(Define.string_type.Creature, Base_Data.creature[hero.type].name_key);
        }
    }

    /// <summary>
    /// Writes the raw view. Index i is cast to Attribute_type, so the text lists must follow enum
    /// order and be at least as long as the dictionary. Example: base 120 with total 150 shows
    /// "120" and "+30"; a total of 120 leaves the bonus text empty.
    /// </summary>
    void refresh_attributes()
    {
        //获取英雄当前属性，包括英灵和装备的加值
        Dictionary<Define.Attribute_type, int> add_value = hero.get_hero_attribute_with_bouns(false);
        //获取目前英雄等级属性
        Dictionary<Define.Attribute_type, int> base_value = Base_Data.creature[hero.type].level_data[hero.level].base_attribute;

        for (int i = 0; i < add_value.Count; i++)
        {
            attribute_value_txt_list[i].text = "" + base_value[(Define.Attribute_type)i];

            int value = add_value[(Define.Attribute_type)i] - base_value[(Define.Attribute_type)i];

            if (value <=0)
            {
                attribute_value_add_txt_list[i].text = string.Empty;
            }
            else
            {
                attribute_value_add_txt_list[i].text = "+" + value;
            }
        }
    }

    /// <summary>
    /// At max level the upgrade button hides, and evolve shows only if evolve_to has entries. Below
    /// max level, the costs come from level_data[level + 1]. The mask is cleared first, and then
    /// either shortfall, gold or exp, turns it back on.
    /// </summary>
    void refresh_btn_state()
    {
        List<int> to_hero_list = Base_Data.creature[hero.type].evolve_to;

        btn_mask.SetActive(false);

        if (hero.level >= Base_Data.creature[hero.type].max_level)
        {
            upgrade_btn.SetActive(false);
            evolve_btn.SetActive(to_hero_list.Count > 0);
            upgrade_gold_txt.text = "-";
            upgrade_exp_txt.text = "-";
        }
        else
        {
            evolve_btn.SetActive(false);
            upgrade_btn.SetActive(true);
            int upgrade_gold = Base_Data.creature[hero.type].level_data[hero.level + 1].upgrade_cost.gold;
            int upgrade_exp = Base_Data.creature[hero.type].level_data[hero.level + 1].upgrade_cost.exp;
            upgrade_gold_txt.text = upgrade_gold.ToString();
            upgrade_exp_txt.text = upgrade_exp.ToString();

            if(Game_Data.tribe.gold>= upgrade_gold)
            {
                upgrade_gold_txt.color = origion_color;
            }
            else
            {
                upgrade_gold_txt.color = red_color;
                btn_mask.SetActive(true);
            }

            if (Game_Data.tribe.exp >= upgrade_exp)
            {
                upgrade_exp_txt.color = origion_color;
            }
            else
            {
                upgrade_exp_txt.color = red_color;
                btn_mask.SetActive(true);
            }
        }

        // Picks a dismiss sprite from two flags: 0 for neither, 1 for battle only, 2 for pvp only,
        // 3 for both.
        if (hero.is_for_battle)
        {
            if(hero.is_for_pvp)
            {
                dismiss_img.sprite = dismiss_sp_list[3];
            }
            else
            {
                dismiss_img.sprite = dismiss_sp_list[1];
            }
        }
        else
        {
            if (hero.is_for_pvp)
            {
                dismiss_img.sprite = dismiss_sp_list[2];
            }
            else
            {
                dismiss_img.sprite = dismiss_sp_list[0];
            }
        }
    }

    /// <summary>
    /// Any index inside the creature's skill list opens the upgrade menu, even when that skill is
    /// still at level 0; higher indices only show the lock tip.
    /// </summary>
    public void skill_btn_click(int skill_index)
    {
        if(skill_index<Base_Data.creature[hero.type].skill_list.Count)
        {
            Skill_Upgread_menu_manager manager = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Skill_Upgread_menu_manager>(Define.UI_submenu.Skill_Upgread_menu);
            manager.init(hero);
        }
        else
        {
            string txt = Language_manager.get_value(Define.string_type.Tip, "skill_lock");
            Common.tip(txt);
        }
    }

    public void back_to_heroes_menu()
    {
        // Tells the heroes list to return to this menu.
        Heroes_menu_manager manager = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Heroes_menu_manager>(Define.UI_submenu.Heroes_Menu);
        manager.set_toMenuType(Define.UI_submenu.Hero_Information_Menu);
    }

    /// <summary>
    /// Type 1 uses its own evolve menu and every other type uses Hero_evolve_manager; both get the
    /// hero and this menu as their return target.
    /// </summary>
    public void evolve_hero()
    {
        if(hero.type == 1)
        {
            FarmerEvolve_menu_manager manager = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<FarmerEvolve_menu_manager>(Define.UI_submenu.FarmerEvolve_menu);

            manager.init(hero);
            manager.set_toMenuType(Define.UI_submenu.Hero_Information_Menu);
        }
        else
        {
            Hero_evolve_manager manager = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Hero_evolve_manager>(Define.UI_submenu.Hero_Evolve_Menu);

            manager.init(hero);
            manager.set_toMenuType(Define.UI_submenu.Hero_Information_Menu);
        }
    }

    public void upgrade_hero()
    {
        // has_call_back stays false while a request is pending, so repeated clicks return here
        // without sending again.
        if (!Define.has_call_back)
        {
            return;
        }

        ActionParam Params = new ActionParam();
        Params["HeroId"] = hero.dictionary_index;
        Params["Count"] = 1;
        NetWriter.SetUrl(GameSetting.GameHttpUrl, Prime31.ResponseContentType.Stream);
        // Action 1010 asks for one level (Count 1) for this hero's dictionary_index; the flag is
        // cleared and the timer started only after sending.
        Net.Instance.Send(1010, accept_and_upgrade_hero_callback, Params, setAuth: true);

        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }

    public void accept_and_upgrade_hero_callback(ActionResult actionResult = null)
    {
        // MSG is parsed as the tribe's new skill point total, and the difference from the local
        // total is shown as a tip when it is not zero. Example: local 3 and MSG "5" shows the tip
        // text followed by 2.
        string t = actionResult["MSG"].ToString();
        int new_Skillpoint = int.Parse(t);
        int CostSkillPoint = new_Skillpoint - Game_Data.tribe.skillpoint;

        Game_Data.tribe.skillpoint = new_Skillpoint;
        //加Skillpoint tip
        if (CostSkillPoint != 0)
        {
            string txt = Language_manager.get_value(Define.string_type.Tip, "skill_lvup");
            Common.tip(txt + CostSkillPoint);
        }
     
        // The cost is read for level + 1 before hero.level++ below; doing the increment first
        // would charge the following level's cost instead.
        int upgrade_gold = Base_Data.creature[hero.type].level_data[hero.level + 1].upgrade_cost.gold;
        int upgrade_exp = Base_Data.creature[hero.type].level_data[hero.level + 1].upgrade_cost.exp;

        Game_Data.tribe.gold -= upgrade_gold;
        Game_Data.tribe.exp -= upgrade_exp;

        Define.UI_Root_mngr.refresh_date();
        hero.level++;

        Game_Data.save_daliytask(Define.DaliyTaskType.kHeroLvUp, 1);
        
        // Redraws with the new level. The effect is switched off and then on so it restarts even
        // if it is still active.
        init_menu(hero);
        upgrade_effect.SetActive(false);
        upgrade_effect.SetActive(true);

        // The request is finished only here, where the flag is set back and the timer stopped.
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
        Audio_manager.Ins().play_hero_lvup_sound();
    }

    /// <summary>
    /// A hero marked for battle or pvp cannot be dismissed, and each case shows its own tip.
    /// Otherwise the reward is looked up and shown in a confirmation popup.
    /// </summary>
    public void dismiss_hero()
    {
        if(hero.is_for_battle)
        {
            if(hero.is_for_pvp)
            {
                string str1 = Language_manager.get_value(Define.string_type.Tip, "disable_firehero_1");
                Common.tip(str1);
            }
            else
            {
                string str2 = Language_manager.get_value(Define.string_type.Tip, "disable_firehero_2");
                Common.tip(str2);
            }
            return;
        }

        if (hero.is_for_pvp)
        {
            string str = Language_manager.get_value(Define.string_type.Tip, "disable_firehero_3");
            Common.tip(str);
            return;
        }

        int hero_rank = Base_Data.creature[hero.type].rank;
        int dismissData_index = hero.level;
        // Table index: rank 1 uses the level directly, and higher ranks are offset. Example: rank
        // 3 at level 5 gives 50*2 + 10 + 5 = 115. DismisseHeroClick repeats this formula, so both
        // must change together.
        if(hero_rank > 1)
        {
            dismissData_index = 50 * (hero_rank - 1) + 10 + hero.level;
        }
        DismisseHero_Data DimissionData = Base_Data.dismisseHeroData[dismissData_index];
        int gold = DimissionData.gold;
        int exp = DimissionData.exp;

        string title = Language_manager.get_value(Define.string_type.Tip, "fire_heroes");
        string note = Language_manager.get_value(Define.string_type.Tip, "fire_heroes_get");
        string gold_txt = Language_manager.get_value(Define.string_type.Tip, "gold");
        string exp_txt = Language_manager.get_value(Define.string_type.Tip, "exp") ;

        string content = note + "\n" + gold_txt + ":" + Common.convert_int_to_string(gold) + "\n" + exp_txt + ":" + Common.convert_int_to_string(exp);

        // Confirm sends the dismiss request; cancel is bound to an empty handler.
        Tip_popmenu manager = Define.UI_Root_mngr.open_popmenu_and_get_manager<Tip_popmenu>(Define.UI_popmenu.Tip_popmenu);
        manager.init(title, content);
        manager.sure_click = dismiss_confirm;
        manager.exit_click = dismiss_cancal;
    }

    void dismiss_cancal()
    {

    }

    /// <summary>
    /// Action 1063 sends the single hero id as a string under HeroIds.
    /// </summary>
    void dismiss_confirm()
    {
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();

        string hero_id = hero.dictionary_index.ToString();

        ActionParam Params = new ActionParam();
        Params["HeroIds"] = hero_id;
        NetWriter.SetUrl(GameSetting.GameHttpUrl, Prime31.ResponseContentType.Stream);
        Net.Instance.Send(1063, DismisseHeroClick, Params, setAuth: true);

        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }

    /// <summary>
    /// Recomputes the same reward locally and adds it through the UI root. It then removes the hero
    /// from Game_Data.heroes and re-sorts before page_down loads another hero into the menu.
    /// </summary>
    void DismisseHeroClick(ActionResult actionResult = null)
    {
        int hero_rank = Base_Data.creature[hero.type].rank;
        int dismissData_index = hero.level;
        if (hero_rank > 1)
        {
            dismissData_index = 50 * (hero_rank - 1) + 10 + hero.level;
        }
        DismisseHero_Data DimissionData = Base_Data.dismisseHeroData[dismissData_index];
        int gold = DimissionData.gold;
        int exp = DimissionData.exp;
        Define.UI_Root_mngr.add_gold(gold);
        Define.UI_Root_mngr.add_exp(exp);

        Game_Data.heroes.Remove(hero.dictionary_index);
        Game_Data.sort_hero_list();

        //刷新
        page_down();
        string str = Language_manager.get_value(Define.string_type.Tip, "fire_heroes_succ");
        Common.tip(str);
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }

    /// <summary>
    /// Steps back through sorted_hero_index using the hero's sort_index and wraps to the last entry
    /// when the index falls below 0.
    /// </summary>
    public void page_up()
    {
        int index = hero.sort_index - 1;

        if (index < 0)
        {
            index = Game_Data.sorted_hero_index.Count - 1;
        }

        Hero new_hero = Game_Data.heroes[Game_Data.sorted_hero_index[index]];

        init_menu(new_hero);
    }

    /// <summary>
    /// Steps forward and wraps to 0 past the end. Example: with 4 heroes, sort_index 3 goes to
    /// index 0.
    /// </summary>
    public void page_down()
    {
        int index = hero.sort_index + 1;

        if (index >= Game_Data.sorted_hero_index.Count)
        {
            index = 0;
        }

        Hero new_hero = Game_Data.heroes[Game_Data.sorted_hero_index[index]];

        init_menu(new_hero);
    }

    //天赋点击
    public void talent_onclick()
    {
        // Advances the field tutorial before the talent popup opens.
        TutoralManager.getInstance().Next(Define.Tutoral_Type.FieldTutoral);
        Talent_popmenu_manager manager = Define.UI_Root_mngr.open_popmenu_and_get_manager<Talent_popmenu_manager>(Define.UI_popmenu.Talent_Popmenu);
        manager.init(hero);
    }

    public void use_fish_OnClick()
    {
        EatFish_menu_manager manager = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<EatFish_menu_manager>(Define.UI_submenu.EatFish_menu);
        manager.init(hero);
    }

    /// <summary>
    /// Each time the panel is re-enabled it redraws the last hero, if one was set, and switches the
    /// upgrade effect off.
    /// </summary>
    void OnEnable()
    {
        if (hero == null)
        {
            return;
        }

        init_menu(hero);

        upgrade_effect.SetActive(false);
    }

    #endregion

    /* 右侧按钮相关 */
    public void totem_btn_click(int totem_index)
    {
        // While the totem menu is locked, only a tip shows: the literal "4-1" followed by the
        // localized "unlock" text.
        if (!Common.get_menu_state(Define.UI_submenu.Totem_equip_menu))
        {
            string txt = "4-1" + Language_manager.get_value(Define.string_type.Tip, "unlock");
            Common.tip(txt);
            return;
        }

        totem_equip_menu_manager manager = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<totem_equip_menu_manager>(Define.UI_submenu.Totem_equip_menu);
        manager.init_menu(hero, totem_index);

        // The totem tutorial advances only after the equip menu has been opened.
        TutoralManager.getInstance().Next(Define.Tutoral_Type.Totem_Tutoral);
    }

    /// <summary>
    /// Flips between the raw view (false) and the derived view (true) using the same base and total
    /// values as refresh_attributes.
    /// </summary>
    public void switch_attr_show()
    {
        switch_state = !switch_state;

        Dictionary<Define.Attribute_type, int> add_value = hero.get_hero_attribute_with_bouns(false);

        Dictionary<Define.Attribute_type, int> base_value = Base_Data.creature[hero.type].level_data[hero.level].base_attribute;
         
        if(switch_state)
        {
            for (int i = 0; i < add_value.Count; i++)
            {
                int new_value = add_value[(Define.Attribute_type)i];
                int old_value = base_value[(Define.Attribute_type)i];
                int value = new_value - old_value;

                // A bonus that is not positive is cleared here; each branch below fills in
                // positive ones.
                if (value <= 0)
                {
                    attribute_value_add_txt_list[i].text = string.Empty;
                }
                
                switch((Define.Attribute_type)i)
                {
                    case Define.Attribute_type.Armor_Rating:
                    case Define.Attribute_type.Spell_Resistance:
                        // Simplifies to old/(1500+old) as a percentage. Example: 500 gives
                        // 500/2000 = 25.0%, and the bonus is the difference between the new ratio
                        // and the old one.
                        attribute_value_txt_list[i].text = string.Format("{0:F1}", 100f - (1 - (old_value / (1500.0f + old_value))) * 100.0f) + "%";
                        if (value > 0)
                        {
                            attribute_value_add_txt_list[i].text = "+" + string.Format("{0:F1}", ((new_value / (1500.0f + new_value) - (old_value / (1500.0f + old_value))) * 100.0f)) + "%";
                        }
                        break;
                    case Define.Attribute_type.Attack_Speed:
                        // Shown as seconds per attack, 1000/value. Example: 800 gives 1.25s; a
                        // total of 1000 gives 1.00s, so the bonus reads "-0.25s" because a higher
                        // value shortens the interval.
                        attribute_value_txt_list[i].text = string.Format("{0:F2}", 1000.0f / old_value) + "s";
                        if(value > 0)
                        {
                            attribute_value_add_txt_list[i].text = "-" + string.Format("{0:F2}", 1000.0f / old_value - 1000.0f / new_value) + "s";
                        }
                        break;
                    case Define.Attribute_type.Critical_Chance:
                        // Same curve with 1000. Example: 250 gives 250/1250 = 20.0%.
                        attribute_value_txt_list[i].text = string.Format("{0:F1}", old_value / (1000.0f + old_value) * 100.0f) + "%";
                        if (value > 0)
                        {
                            attribute_value_add_txt_list[i].text = "+" + string.Format("{0:F1}", (new_value / (1000.0f + new_value) - (old_value / (1000.0f + old_value))) * 100.0f) + "%";
                        }
                        break;
                    case Define.Attribute_type.Evade_Chance:
                        // Uses the same 1500 curve as armor and spell resistance.
                        attribute_value_txt_list[i].text = string.Format("{0:F1}", old_value / (1500.0f + old_value) * 100.0f) + "%";
                        if (value > 0)
                        {
                            attribute_value_add_txt_list[i].text = "+" + string.Format("{0:F1}", (new_value / (1500.0f + new_value) - (old_value / (1500.0f + old_value))) * 100.0f) + "%";
                        }
                        break;
                    default:
                        attribute_value_txt_list[i].text = old_value.ToString();
                        if (value > 0)
                        {
                            attribute_value_add_txt_list[i].text = "+" + value;
                        }
                        break;
                }
            }
        }
        else
        {
            // Raw view, written exactly as refresh_attributes writes it.
            for (int i = 0; i < add_value.Count; i++)
            {
                attribute_value_txt_list[i].text = "" + base_value[(Define.Attribute_type)i];

                int value = add_value[(Define.Attribute_type)i] - base_value[(Define.Attribute_type)i];

                if (value <= 0)
                {
                    attribute_value_add_txt_list[i].text = string.Empty;
                }
                else
                {
                    attribute_value_add_txt_list[i].text = "+" + value;
                }
            }
        }
    }

  

    private void refresh_talent() 
    {
        // The number of talents picks the sprite, so the list needs count + 1 entries. A hero with
        // no talents uses index 0.
        talent_img.sprite = talent_large_list[hero.talents.Count];
    }

    //重命名英雄：
   
    public void change_name_click()
    {
        ChangeName_popmenu_manager manager = Define.UI_Root_mngr.open_popmenu_and_get_manager<ChangeName_popmenu_manager>(Define.UI_popmenu.change_name);
        manager.init(hero);
        // After the popup confirms, only the name label is redrawn from hero.name.
        manager.SureCallback = change_callback;
    }

    void change_callback()
    {
       name_txt.text = hero.name;
    }

    /*英雄显示与隐藏 */

    public void set_hero_obj (bool state)
    {
        // Shows or hides the model created by refresh_display.
        hero_obj.SetActive(state);
    }

}
