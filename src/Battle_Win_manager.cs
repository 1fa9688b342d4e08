/*
 * Shows the boss-battle victory panel, credits the parsed rewards to Game_Data and can let the
 * player double them. OnEnable decides which doubling option (ad or diamonds) is visible and pops
 * the panel in. init takes a reward string and fills the item slots; on its first call it also
 * records progress, sends the level data to the server and schedules back_onclick five seconds
 * later. Both doubling paths end in a server callback that runs init again with the stored string
 * and a rate of 2. The global Define.has_call_back flag gates most requests so that only one is
 * pending at a time, and back_onclick either requests a tribe age advance or leaves the battle.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Battle_Win_manager : MonoBehaviour
{
    public GameObject panal;
    public float rotate_time = 1f;
    public float fade_in_time = 1f;
    public float fade_out_time = 1f;
    public Image light_1;
    public Image light_2;
    public Image light_3;
    public Text GoldText, ExpText;
    public GameObject double_award_obj;
    public GameObject double_award_ad_obj;

    /// <summary>
    /// Reward string from the last init call, kept so the doubling callbacks can run init again
    /// with the same data.
    /// </summary>
    private string rewards;

    /// <summary>
    /// Display slots: index 0 holds gold, index 1 holds exp, and item rewards use indices 2 to 5.
    /// </summary>
    public System.Collections.Generic.List<battle_item_element> item_lists = new System.Collections.Generic.List<battle_item_element>();

    private void Start()
    {
        panal.transform.localPosition = new Vector3(0, 0, 0);
        // Spins light_1 to -40 degrees over rotate_time and restarts endlessly.
        light_1.transform.DOLocalRotate(new Vector3(0, 0, -40), rotate_time, RotateMode.Fast).SetLoops(-1).SetEase(Ease.Linear);
        fade_in();
    }

    /// <summary>
    /// fade_in and fade_out call each other when light_2's tween completes, so light_2 and light_3
    /// pulse between opaque and clear every second for as long as the object exists.
    /// </summary>
    private void fade_in()
    {
        light_3.DOFade(1, 1);
        light_2.DOFade(1, 1).OnComplete(fade_out);
    }

    private void fade_out()
    {
        light_3.DOFade(0, 1);
        light_2.DOFade(0, 1).OnComplete(fade_in);
    }

    void OnEnable()
    {
        // Doubling is offered only from main area index 2 up or on a difficulty above 1; otherwise
        // both options are hidden.
        if (Game_Data.current_map_area.main_index >= 2 
            || Game_Data.current_map_area.difficulty>1)
        {
            if (GameStatsManager.getInstance().is_ad_ready())
            {
                // Random.Range(0, 100) yields 0 to 99, so double_rate acts as a percent chance of
                // showing the ad option. A player with fewer than 15 diamonds always gets the ad
                // option while double_rate is positive: with double_rate 30 and 10 diamonds it
                // shows regardless of the roll.
                if (Random.Range(0, 100) < Define.double_rate ||
                    (Game_Data.tribe.diamond < 15 && Define.double_rate>0))
                {
                    double_award_ad_obj.SetActive(true);
                    double_award_obj.SetActive(false);
                }
                else 
                {
                    // Without the ad option, the paid option appears only when at least 15
                    // diamonds are on hand, which matches the 15 that double_award_callback
                    // deducts.
                    if (Game_Data.tribe.diamond >= 15)
                    {
                        double_award_ad_obj.SetActive(false);
                        double_award_obj.SetActive(true);
                    }
                    else
                    {
                        double_award_ad_obj.SetActive(false);
                        double_award_obj.SetActive(false);
                    }
                }
            }
            else
            {
                if (Game_Data.tribe.diamond >= 15)
                {
                    double_award_ad_obj.SetActive(false);
                    double_award_obj.SetActive(true);
                }
                else
                {
                    double_award_ad_obj.SetActive(false);
                    double_award_obj.SetActive(false);
                }
            }
        }
        else
        {
            double_award_ad_obj.SetActive(false);
            double_award_obj.SetActive(false);
        }

        // The panel starts at zero scale and grows to full size in 0.5 s with an OutBack overshoot
        // each time it is enabled.
        panal.transform.localScale = new Vector3(0, 0, 1);
        start_anim();
    }

    private void start_anim()
    {
        panal.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Hides every slot, then parses result as gold|exp followed by item segments. Slot counts are
    /// multiplied by reward_rate, and the base amounts are added to Game_Data. Rate 1 is the first
    /// showing; the doubling callbacks call this again with 2.
    /// </summary>
    public void init(string result,int reward_rate = 1)
    {
        rewards = result;

        for (int i = 0; i < item_lists.Count; i++)
        {
            item_lists[i].gameObject.SetActive(false);
        }

        // An empty result leaves all slots hidden and credits nothing, and the win bookkeeping
        // below is skipped as well.
        if (result.Equals(string.Empty))
            return;

        // Example: 100|50|1_501-2_502-1|2_3-4 gives gold 100, exp 50, plants 501×2 and 502×1, and
        // material 3×4.
        string[] reward_info = result.Split('|');

        int gold = int.Parse(reward_info[0]);
        // GoldText and ExpText show the base amounts, while the slot counts below show them
        // multiplied by reward_rate.
        GoldText.text = gold.ToString();
        int exp = int.Parse(reward_info[1]);
        ExpText.text = exp.ToString();

        //gold
        battle_item_element be = item_lists[0];
        be.gameObject.SetActive(true);
        be.item_icon.sprite = Preload.getInstance().GoldSprite;
        be.name_text.text = Language_manager.get_value(Define.string_type.Tip, "gold");
        be.count_text.text = string.Empty + gold * reward_rate; ;

        //exp
        be = item_lists[1];
        be.gameObject.SetActive(true);
        be.item_icon.sprite = Preload.getInstance().ExpSprite;
        be.name_text.text = Language_manager.get_value(Define.string_type.Tip, "exp");
        be.count_text.text = string.Empty + exp * reward_rate;

        // The base amount is added on every call, so a doubled replay adds it again: 100 gold
        // credited on the first call plus 100 on the rate-2 call makes 200. Items below are
        // credited the same way.
        Game_Data.tribe.gold += gold;
        Game_Data.tribe.exp += exp;
        Define.UI_Root_mngr.refresh_date();

        // Next free slot index, after the gold and exp slots.
        int width = 2;

        for (int i = 2; i < reward_info.Length; i++)
        {
            // Each later segment has the form type_id-count_id-count; its first token selects
            // plant (1), material (2) or totem (3).
            string[] type_item_info_array = (reward_info[i]).Split('_');
            int item_type = int.Parse(type_item_info_array[0]);

            for (int j = 1; j < type_item_info_array.Length; j++)
            {
                switch (item_type)
                {
                    case 1:
                        string[] plant_type_info = type_item_info_array[j].Split('-');
                        int item_id = int.Parse(plant_type_info[0]);
                        int plant_count = int.Parse(plant_type_info[1]);

                        be = item_lists[width];
                        be.gameObject.SetActive(true);

                        // Plant ids from 501 up take their icon and name from Base_Data.plant with
                        // a seed suffix; the stock update below runs for any id.
                        if (item_id >= 501)
                        {
                            be.item_icon.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_ITEM, Base_Data.plant[item_id].icon_index);
                            string name_key = "name_" + Base_Data.plant[item_id].name_key;
                            be.name_text.text = Language_manager.get_value(Define.string_type.Item, name_key) + Language_manager.get_value(Define.string_type.Tip, "seed");
                            be.count_text.text = string.Empty + plant_count * reward_rate;
                        }
                        else
                        {
                        }

                        // An existing plant stock is increased, while a new id gets entries in
                        // both items and item_is_new; the id is flagged as new in either case.
                        if (Game_Data.warehouse_stock.items.ContainsKey(item_id))
                        {
                            Game_Data.warehouse_stock.items[item_id] += plant_count;
                            Game_Data.warehouse_stock.item_is_new[item_id] = true;
                        }
                        else
                        {
                            Game_Data.warehouse_stock.items.Add(item_id, plant_count);
                            Game_Data.warehouse_stock.item_is_new.Add(item_id, true);
                        }
                        
                        Red_Dot.has_new_item = true;
                        width++;
                        break;
                    case 2:
                        string[] material_type_info = type_item_info_array[j].Split('-');
                        int material_id = int.Parse(material_type_info[0]);
                        int material_count = int.Parse(material_type_info[1]);
                        be = item_lists[width];
                        be.gameObject.SetActive(true);

                        be.item_icon.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_MATERIAL, Base_Data.material[material_id].icon_index);
                        string mname = "name_" + Base_Data.material[material_id].name_key;
                        be.name_text.text = Language_manager.get_value(Define.string_type.Item, mname);
                        be.count_text.text = string.Empty + material_count * reward_rate;
                        // Materials and totems add to an entry looked up by id; unlike plants, no
                        // entry is created here.
                        Game_Data.warehouse_stock.materials[material_id] += material_count;
                        width++;
                        break;

                    case 3:
                        string[] totem_type_info = type_item_info_array[j].Split('-');
                        int totem_id = int.Parse(totem_type_info[0]);
                        int totem_count = int.Parse(totem_type_info[1]);

                        be = item_lists[width];
                        be.gameObject.SetActive(true);
                        be.item_icon.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM, Base_Data.totem[totem_id].icon_index);

                        string totem_name_key = "name_" + Base_Data.totem[totem_id].name_key;
                        be.name_text.text = Language_manager.get_value(Define.string_type.Item, totem_name_key);
                        be.count_text.text = string.Empty + totem_count * reward_rate;

                        Game_Data.warehouse_stock.totems[totem_id] += totem_count;
                        Game_Data.warehouse_stock.totem_is_new[totem_id] = true;
                        Red_Dot.has_new_totem = true;
                        width++;
                        break;
                }
                // Capped at 5, so at most slots 2 to 5 are used. Once four item slots are filled,
                // each further item overwrites slot 5, although every item is still credited.
                if (width > 5)
                    width = 5;
            }
        }

        // Only the first call (rate 1) records tasks and the level pass, plays the sound, updates
        // RiskMenu, sends the server request and arms the five-second auto-close; doubling replays
        // skip all of this.
        if (reward_rate == 1)
        {
            Game_Data.save_daliytask(Define.DaliyTaskType.kBossBattleWin, 1);
            Game_Data.save_level_pass(Game_Data.current_map_area.difficulty,
                                Game_Data.current_map_area.main_index,
                                Game_Data.current_map_area.stage_index);
            Game_Data.save_foevertask(Define.ForEverTaskType.kBossBattleWin, 1);

            Audio_manager.Ins().play_battle_win_sound();

            Define.UI_Root_mngr.get_current_menu_manager<RiskMenu>().boss_battle_result(true);
            apply_boss_battle();

            CancelInvoke("back_onclick");
            Invoke("back_onclick", 5f);            
        }
        
    }
    /// <summary>
    /// Sends the current main index, stage index and difficulty as action 1054. It is skipped while
    /// another request is pending; has_call_back stays false until RequestFightCallback sets it
    /// back and stops the timeout timer.
    /// </summary>
    void apply_boss_battle()
    {
        if (!Define.has_call_back)
            return;

        ActionParam param = new ActionParam();
        param["BigLevel"] = Game_Data.current_map_area.main_index;
        param["SmallLevel"] = Game_Data.current_map_area.stage_index;
        param["Difficulty"] = Game_Data.current_map_area.difficulty;
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1054, RequestFightCallback, param, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }

    void RequestFightCallback(ActionResult actionResult)
    {
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }

    /// <summary>
    /// Runs from ad_callback after the ad finishes and sends type 1 to action 1107.
    /// </summary>
    void double_award_ad()
    {
        ActionParam param = new ActionParam();
        param["type"] = 1;   
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1107, double_award_ad_callback, param, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }

    /// <summary>
    /// Hides the ad option, runs init again at rate 2 and releases has_call_back.
    /// </summary>
    void double_award_ad_callback(ActionResult actionResult)
    {
        double_award_ad_obj.SetActive(false);
        init(rewards, 2);
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }
    /// <summary>
    /// Paid doubling: it first restarts the five-second auto-close, which therefore happens even
    /// when a request is pending, then sends type 0 to action 1107.
    /// </summary>
    public void double_award()
    {
        CancelInvoke("back_onclick");
        Invoke("back_onclick", 5f);     
        if (!Define.has_call_back)
            return;

        ActionParam param = new ActionParam();
        param["type"] = 0;
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1107, double_award_callback, param, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();

    }
    /// <summary>
    /// Deducts the 15 diamonds locally, hides the option and runs init again at rate 2.
    /// </summary>
    void double_award_callback(ActionResult actionResult)
    {
        Game_Data.tribe.diamond -= 15;
        double_award_obj.SetActive(false); 
        init(rewards,2);
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }
    /// <summary>
    /// Either requests the tribe age advance, whose callback exits later, or exits at once. If a
    /// request is pending, apply_trib_lvup returns and the panel stays open.
    /// </summary>
    public void back_onclick()
    {
        if (check_trib_age_lvup())
        {
            apply_trib_lvup();
        }
        else
        {
            exit_battle();
        }
    }
    /// <summary>
    /// Cancels any pending auto-close before hiding so that back_onclick cannot fire again, then
    /// resets combat resting time and returns to auto battle.
    /// </summary>
    void exit_battle()
    {
        CancelInvoke("back_onclick");
        gameObject.SetActive(false);
        Define.UI_Root_mngr.battle_mngr.combat_mngr.reset_resting_time();
        Define.UI_Root_mngr.switch_to_auto_battle_mode();
    }
    /// <summary>
    /// True when the tribe is not at Medieval_Age, its level reaches the next age's required Level,
    /// and the furthest progress on the required difficulty reaches PassLevel.
    /// </summary>
    public bool check_trib_age_lvup()
    {
        Define.Tribe_age cur_tribe_age = Game_Data.tribe.age;
        bool can_advance = false;
        if (cur_tribe_age != Define.Tribe_age.Medieval_Age)
        {
            TribeUpdate_Data td = Base_Data.tribeUpdateData[((int)cur_tribe_age) + 1];
            // PassLevel holds big_small_difficulty as three integers.
            string[] passlevel = td.PassLevel.Split(new char[] { '_' });
            int BigLevel = int.Parse(passlevel[0]);
            int SmallLevel = int.Parse(passlevel[1]);
            int Diff = int.Parse(passlevel[2]);
            int trib_lv = Game_Data.tribe.level;
            if (trib_lv >= td.Level)
            {
                // Big and small levels are folded into one number for comparison. For PassLevel
                // 3_2_1 this gives 3*5+2 = 17; MaxMapLevel[1] of 3 and MaxMinLevel[1] of 4 give
                // 19, so the check passes.
                int cur = BigLevel * 5 + SmallLevel;
                if (Game_Data.MaxMapLevel[Diff] * 5 + Game_Data.MaxMinLevel[Diff] >= cur)
                {
                    can_advance = true;
                }
            }
        }
        Common.log(cur_tribe_age + "/" + can_advance);
        return can_advance;
    }
    /// <summary>
    /// Sends action 1030 with no parameters; its callback exits the battle and then starts the age
    /// advance.
    /// </summary>
    void apply_trib_lvup()
    {
        if (!Define.has_call_back)
            return;

        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1030, TribeUpdateCallback, null, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }

    void TribeUpdateCallback(ActionResult actionResult)
    {
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
        exit_battle();
        Define.UI_Root_mngr.age_advance();
    }
    /// <summary>
    /// Ad doubling: restarts the auto-close, then, if no request is pending, pauses the game and
    /// shows the ad with ad_callback registered.
    /// </summary>
    public void press_pop_ad()
    {
        CancelInvoke("back_onclick");
        Invoke("back_onclick", 5f);
        if (!Define.has_call_back)
            return;

        // With timeScale at 0, the scaled-time Invoke delay and the tweens pause too, so the
        // auto-close waits until ad_callback restores time.
        Time.timeScale = 0;
        GameStatsManager.getInstance().show_unity_ad(Define.UnityAds_Type.kType1);
        GameStatsManager.getInstance().ad_callback = ad_callback;

    }

    void ad_callback()
    {
        Time.timeScale = 1f;
        double_award_ad();
    }
}
