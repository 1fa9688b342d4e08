/*
 * Keeps the shortcut-bar notification bubbles in step with game state through two loops that share
 * the static Red_Dot flags. After init, a worker thread repeatedly checks god upgrades, hero
 * strengthening, river-god tasks and task rewards, writes can_godness_upgrade,
 * can_hero_strengthen, has_river_god_complete and has_task_complete, and refreshes
 * Define.active_time. A coroutine on the main thread reads those flags, along with other Red_Dot
 * and Game_Data values, and sets bubbles 0 to 4 through shortcut_mngr, yielding a frame after each
 * bubble. The worker loop runs while task_thread is non-null, and OnDisable stops it by clearing
 * that field and joining the thread.
 */
using System.Threading;

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#pragma warning disable 612
#pragma warning disable 618

public class Red_Dot_manager : MonoBehaviour
{
    /// <summary>
    /// Marked volatile so the worker sees the null written by OnDisable the next time it tests its
    /// loop condition.
    /// </summary>
    private volatile Thread task_thread;
    /// <summary>
    /// Scratch list that check_heroes clears and refills on each pass; it is private and used only
    /// by that method, so only the worker thread touches it.
    /// </summary>
    private readonly List<Hero> checking_heros = new List<Hero>();
    /// <summary>
    /// Starts both loops in order: it stamps the active time, initialises Red_Dot, starts the
    /// bubble coroutine, then starts the worker thread.
    /// </summary>
    public void init()
    {
        Define.active_time = System.DateTime.Now;

        Red_Dot.init();

        StartCoroutine(red_dot_check());

        // The thread is not a background thread: its loop ends once OnDisable clears task_thread.
        task_thread = new Thread(check_red_dot);
        task_thread.IsBackground = false;
        task_thread.Start();
    }

    /// <summary>
    /// Hands the stop signal to the worker, then blocks until its current pass ends. With four 50
    /// ms sleeps per pass, that wait can be about 200 ms plus the time the checks take.
    /// </summary>
    private void OnDisable()
    {
        Thread thread = task_thread;
        task_thread = null;
        thread.Join();
    }

    /// <summary>
    /// Started by red_dot_check after it sets has_pop_maintain. After a 5-second wait it opens the
    /// one-button popup with localized title, body and confirm text, unless the tutorial state is
    /// active.
    /// </summary>
    private IEnumerator pop_maintain_warming()
    {
        yield return new WaitForSeconds(5.0f);

        if (!TutoralManager.getInstance().getTutoralState())
        {
            One_Button_Pop_manager pop_mngr = Define.UI_Root_mngr.open_popmenu_and_get_manager<One_Button_Pop_manager>(Define.UI_popmenu.One_Button_popmenu, false);
            string maintain_title = Language_manager.get_value(Define.string_type.Ui, "tip_maintain_title");
            string maintain_content = Language_manager.get_value(Define.string_type.Ui, "tip_maintain_content");
            string button_str = Language_manager.get_value(Define.string_type.Ui, "pop_btn_confirm");
            pop_mngr.init(maintain_title, maintain_content, button_str);
        }
    }

    /// <summary>
    /// Each pass of the endless loop yields six times, so every bubble is refreshed about once
    /// every six frames rather than all in the same frame.
    /// </summary>
    private IEnumerator red_dot_check()
    {
        while (true)
        {
            {
                // has_pop_maintain is set before the popup coroutine starts, so a maintenance time
                // in the past triggers one popup instead of one per pass.
                if (Red_Dot.has_pop_maintain == false)
                {
                    if (Red_Dot.maintain_time < System.DateTime.Now)
                    {
                        Red_Dot.has_pop_maintain = true;
                        StartCoroutine(pop_maintain_warming());
                    }
                }

                yield return null;
                // Bubble 0 lights for an unclaimed sign-in, new mail, a new friend or a completed
                // task (that flag comes from the worker). Failing those, it lights when the
                // sundry-shop refresh time has passed and the shop menu state is true.
                if (Red_Dot.has_sign_in == false || Red_Dot.has_new_mail == true || Red_Dot.has_new_friend == true || Red_Dot.has_task_complete == true )
                {
                    Define.UI_Root_mngr.shortcut_mngr.set_bubble(0, true);
                }
                else if(Game_Data.FreashSundryShopTime < System.DateTime.Now && Common.get_menu_state(Define.UI_submenu.Shop_menu))
                {
                    Define.UI_Root_mngr.shortcut_mngr.set_bubble(0, true);
                }
                else
                {
                    Define.UI_Root_mngr.shortcut_mngr.set_bubble(0, false);
                }

                yield return null;

                // Bubble 1 lights for hero strengthening or a new item. Otherwise it lights once
                // the current stage's boss cooldown is over.
                if (Red_Dot.can_hero_strengthen || Red_Dot.has_new_item)
                {
                    Define.UI_Root_mngr.shortcut_mngr.set_bubble(1, true);
                }
                else
                {
                    // Map id has the form main_index_difficulty_stage_index, e.g. 2_1_5. The
                    // cooldown ends at boss_cd_time plus that many seconds, so a dis at or below
                    // zero means it has run out.
                    string map_id =
                        Game_Data.current_map_area.main_index +
                        "_" + Game_Data.current_map_area.difficulty +
                        "_" + Game_Data.current_map_area.stage_index;
                    int need_time = Base_Data.get_bossCd_bymapId(map_id);
                    System.TimeSpan dis =
                        Game_Data.current_map_area.boss_cd_time.AddSeconds(need_time) -
                        System.DateTime.Now;
                    if (dis.TotalSeconds <= 0)
                    {
                        Define.UI_Root_mngr.shortcut_mngr.set_bubble(1, true);
                    }
                    else
                    {
                        Define.UI_Root_mngr.shortcut_mngr.set_bubble(1, false);
                    }
                }

                yield return null;
                // Bubble 2 is cleared first and set again only if a totem merge or god upgrade is
                // pending and its menu state is true.
                Define.UI_Root_mngr.shortcut_mngr.set_bubble(2, false);
                if ((Red_Dot.has_new_totem && Common.get_menu_state(Define.UI_submenu.Totem_Hecheng_menu)) ||
                    (Red_Dot.can_godness_upgrade && Common.get_menu_state(Define.UI_submenu.Gods_Menu)))
                {
                    Define.UI_Root_mngr.shortcut_mngr.set_bubble(2, true);
                }

                yield return null;

                // Bubble 3 applies only while the manor menu state is true. It lights for a
                // claimable river-god task (with that menu also true) or, failing that, for any
                // true entry in can_harvest.
                if (Common.get_menu_state(Define.UI_submenu.Manor_Menu))
                {
                    bool flag = Red_Dot.has_river_god_complete && Common.get_menu_state(Define.UI_submenu.Rivergod_menu);
                    Define.UI_Root_mngr.shortcut_mngr.set_bubble(3, flag);

                    if (flag == false)
                    {
                        foreach (bool t in Red_Dot.can_harvest)
                        {
                            if (t)
                            {
                                Define.UI_Root_mngr.shortcut_mngr.set_bubble(3, true);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    Define.UI_Root_mngr.shortcut_mngr.set_bubble(3, false);
                }

                yield return null;
                // Bubble 4 is cleared, then lit when the PVP menu state is true and the free PVP
                // refresh time has passed.
                Define.UI_Root_mngr.shortcut_mngr.set_bubble(4, false);
                if (Common.get_menu_state(Define.UI_submenu.pvp_main_menu) &&
                    System.DateTime.Now > Game_Data.RequestFreePVPFreashTime)
                {
                    Define.UI_Root_mngr.shortcut_mngr.set_bubble(4, true);
                }

                yield return null;
            }
        }
    }

    /// <summary>
    /// Each pass runs the four checks with a 50 ms sleep after each one. The stop condition is
    /// tested only between passes.
    /// </summary>
    private void check_red_dot()
    {
        while (task_thread != null)
        {
            try_to_refresh_active_time();
            check_godness();
            Thread.Sleep(50);
            check_heroes();
            Thread.Sleep(50);
            check_rivergod();
            Thread.Sleep(50);
            check_task();
            Thread.Sleep(50);
        }
    }

    /// <summary>
    /// Moves active_time to now only while fewer than 7200 seconds have passed since the last
    /// stamp. Once the gap reaches 7200 seconds, the stamp keeps its old value.
    /// </summary>
    private void try_to_refresh_active_time()
    {
        var t = System.DateTime.Now - Define.active_time;
        if (t.TotalSeconds < 7200)
        {
            Define.active_time = System.DateTime.Now;
        }
    }

    private void check_godness()
    {
        // All four checks return without writing in manual mode or during a PVP fight, so their
        // flags keep the last computed value.
        if (Define.is_manual_mode || Define.is_pvp_fighting)
        {
            return;
        }

        // Cleared first, then set on the first equipped god below GodMaxLevel whose next-level
        // faith cost the tribe can pay. Ids of zero or less are skipped. For example, a level-3
        // god is checked against god_upgerade[4].faith.
        Red_Dot.can_godness_upgrade = false;
        foreach (int id in Game_Data.current_gods)
        {
            if (id <= 0) continue;

            int lvl = Game_Data.gods[id].level;
            if (lvl >= Define.GodMaxLevel) continue;

            var upgrade_data = Base_Data.god_upgerade[lvl + 1];
            if (Game_Data.tribe.faith >= upgrade_data.faith)
            {
                Red_Dot.can_godness_upgrade = true;
                return;
            }
        }
    }

    private void check_heroes()
    {
        if (Define.is_manual_mode || Define.is_pvp_fighting)
        {
            return;
        }

        checking_heros.Clear();
        // The army heroes are copied into the scratch list while holding the lock on
        // typeof(Game_Data); the loop below then reads only that copy.
        lock (typeof(Game_Data))
        {
            Game_Data.the_army_hero_index.ForEach(i => checking_heros.Add(Game_Data.heroes[i]));        
        }

        foreach (var hero in checking_heros)
        {
            // Below max level, the hero qualifies if gold and exp cover the upgrade cost stored in
            // level_data[level + 1].
            if (hero.level < Base_Data.creature[hero.type].max_level)
            {
                var upgrade_data = Base_Data.creature[hero.type].level_data[hero.level + 1].upgrade_cost;
                if (Game_Data.tribe.gold >= upgrade_data.gold &&
                    Game_Data.tribe.exp >= upgrade_data.exp)
                {
                    Red_Dot.can_hero_strengthen = true;
                    return;
                }
            } else if (Base_Data.creature[hero.type].evolve_to.Count > 0)
            {
                // At max level, each evolve target qualifies if gold and exp cover its evolve_cost
                // and every listed material is stocked in at least the listed number. check_num
                // counts the satisfied materials, so an empty material list passes.
                foreach (var evolve_id in Base_Data.creature[hero.type].evolve_to)
                {
                    Resource_Cost evolve_cost = Base_Data.creature[evolve_id].evolve_cost;
                    if (Game_Data.tribe.gold < evolve_cost.gold || Game_Data.tribe.exp < evolve_cost.exp)
                        continue;
                    int check_num = 0;
                    foreach (var item in evolve_cost.material_list)
                    {
                        if (Game_Data.warehouse_stock.materials[item.index] >= item.num)
                        {
                            check_num++;
                        }
                    }
                    if (check_num >= evolve_cost.material_list.Count)
                    {
                        Red_Dot.can_hero_strengthen = true;
                        return;
                    }
                }
            }
        }

        // Reached only when no hero qualifies. Unlike check_godness, the flag is not cleared up
        // front, so the main thread never sees it drop to false while a scan is running.
        Red_Dot.can_hero_strengthen = false;
    }

    private void check_rivergod()
    {
        if (Define.is_manual_mode || Define.is_pvp_fighting)
        {
            return;
        }

        // river_data keys run from 1 to 3 as the server sends them; a console-mode game has none.
        for (var i = 0; i < Game_Data.river_data.Count;++i)
        {
            // Rewarded tasks are skipped. TaskItem holds index_num pairs joined by '|', e.g.
            // "3_10|7_2", and a task qualifies when every pair's material is held in at least that
            // number.
            var data = Game_Data.river_data[i + 1];
            if (data.isRewwarded)
                continue;
            var data1 = Base_Data.get_riverdata_by_id(data.task_table_id, data.table_task_id);
            var items = data1.TaskItem.Split('|');
            var check_num = 0;
            for (var j = 0; j < items.Length; j++)
            {
                var item = items[j].Split('_');
                var item_index = int.Parse(item[0]);
                var item_num = int.Parse(item[1]);
                if (item_num <= Game_Data.warehouse_stock.materials[item_index])
                {
                    ++check_num;
                }
            }

            if (check_num >= items.Length)
            {
                Red_Dot.has_river_god_complete = true;
                return;
            }
        }

        // Reached only when no unrewarded river task has all its materials.
        Red_Dot.has_river_god_complete = false;
    }

    /// <summary>
    /// Checks three sources in order and stops at the first match: daily tasks, per-area level
    /// rewards, then forever tasks.
    /// </summary>
    private void check_task()
    {
        if (Define.is_manual_mode || Define.is_pvp_fighting)
        {
            return;
        }

        foreach (var tid in Game_Data.daliytask.Keys)
        {
            var d = Game_Data.daliytask[tid];
            var limit = Base_Data.daliy_task[tid].Count;
            var cur = Game_Data.daliytask[tid].count;
            // A daily task counts as done when its count reaches the Count in its Base_Data entry
            // and it has not been rewarded.
            if (cur >= limit && d.rewarded == false)
            {
                Red_Dot.has_task_complete = true;
                return;
            }
        }

        // Keys 1 through Count must all be present in both last_rewarded_level and pass_level.
        // With 7 map areas the final threshold is (7 - 1) * 5 = 30.
        for (var mainid = 1; mainid <= Game_Data.last_rewarded_level.Count; ++mainid)
        {
            var last_reward = Game_Data.last_rewarded_level[mainid];
            var passed = Game_Data.pass_level[mainid];
            // A reward is claimable while the final threshold is not yet claimed and the passed
            // level is beyond the last rewarded level.
            if (last_reward < (Base_Data.map_area.Count - 1) * 5 && passed > last_reward)
            {
                Red_Dot.has_task_complete = true;
                return;
            }
        }

        // Each forever task looks up its next sub-task key, e.g. id 4 with last_subid 2 looks for
        // 4_3. If that key is absent, it falls back to 4_2 and sets dataNotExsit, so a chain with
        // no next step never lights the flag.
        foreach (var d in Game_Data.forevertask.Values)
        {
            var id = d.id;
            var next_subid = d.last_subid + 1;

            var tid = id + "_" + next_subid;

            var dataNotExsit = false;
            if (!Base_Data.foever_task.ContainsKey(tid))
            {
                tid = id + "_" + d.last_subid;
                dataNotExsit = true;
            }

            var data = Base_Data.foever_task[tid];
            if (d.count >= data.Count && dataNotExsit == false)
            {
                Red_Dot.has_task_complete = true;
                return;
            }
        }

        // Reached only when none of the three sources has a claimable reward.
        Red_Dot.has_task_complete = false;
    }
}
