/*
 * Runs a two-tab task menu. Tab 0 lists daily tasks. Tab 1 lists one level-clear reward row per
 * difficulty (three rows), followed by the main-line tasks. A pool of task_item rows is built on
 * Awake and reused: init_ui hides every row, then fills and activates rows from Game_Data progress
 * and Base_Data tables. It orders rows by sibling index so claimable rows rise to the top and
 * claimed ones sink to the end. Clicking a row's mask sends a claim request through
 * Net.Instance.Send. The callback applies the reward to local data with reward(), advances
 * progress and redraws the tab. Define.has_call_back is shared as a one-request-at-a-time flag: it
 * is cleared when a request goes out, with the TimeOutManager timer started, and set again in each
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 任务菜单管理类
/// </summary>
public class Task_menu_manager : MonoBehaviour
{
    /// <summary>
    /// 任务可执行标记
    /// </summary>
    private const int reward_enable = 0;

    /// <summary>
    /// 任务不可执行标记
    /// </summary>
    private const int reward_disenable = 100;

    /// <summary>
    /// 任务已执行标记
    /// </summary>
    private const int rewared = 200;

    /// <summary>
    /// 滚动列表的遮罩
    /// </summary>
    public RectTransform ScrollMask;

    /// <summary>
    /// 滚动列表的容器
    /// </summary>
    public RectTransform Contaner;

    /// <summary>
    /// Hint arrow toggled by scroll_rect_value_changed. It is shown while the container is at or
    /// below the starting position that change_grid_size gives it, and hidden once the container
    /// moves above that position.
    /// </summary>
    public GameObject arrow;

    /// <summary>
    /// 任务icon预设对象
    /// </summary>
    private GameObject task_element;

    /// <summary>
    /// 当前选择的日常任务ID
    /// </summary>
    private int select_daliy_task_id;

    /// <summary>
    /// 选中之后的标签对象
    /// </summary>
    public List<GameObject> togo_light_list = new List<GameObject>();

    /// <summary>
    /// 未选中的标签对象
    /// </summary>
    public List<GameObject> togo_dark_list = new List<GameObject>();

    /// <summary>
    /// 当前显示的容器列表
    /// </summary>
    private List<task_item> current_item_list = new List<task_item>();

    /// <summary>
    /// 当前可以领取关卡奖励的key
    /// </summary>
    private string level_reward_key = string.Empty;

    /// <summary>
    /// 已发送、等待回复的关卡奖励key
    /// </summary>
    private string sent_level_reward_key = string.Empty;

    /// <summary>
    /// 当前可以领取主线任务奖励的key
    /// </summary>
    private string forever_task_key = string.Empty;

    /// <summary>
    /// Starting create_elements here builds the whole pool before Awake returns, so OnEnable's
    /// first init_ui already has rows to fill.
    /// </summary>
    private void Awake()
    {
        StartCoroutine(create_elements());
    }

    /// <summary>
    /// 批量创建一些固定的元素
    /// </summary>
    /// <returns></returns>
    private IEnumerator create_elements()
    {
        // Thirty rows are created up front. The daily and main-line branches of init_ui
        // instantiate more when a list is longer, while the three level rows rely on this pool
        // already holding at least three.
        for (int i = 0; i < 30; i++)
        {
            // The prefab is loaded once and cached in task_element, and init_ui reuses the same
            // cache when it grows the pool.
            if (task_element == null)
            {
                task_element = Resources.Load("Prefabs/UI/task_element") as GameObject;
            }

            GameObject task_obj = GameObject.Instantiate<GameObject>(task_element);
            task_obj.transform.SetParent(Contaner);

            task_item info = task_obj.GetComponent<task_item>();
            current_item_list.Add(info);
        }
        // Everything before this yield runs synchronously inside the StartCoroutine call, so the
        // loop needs no frame delay to finish.
        yield return null;
    }

    /// <summary>
    /// Every time the menu is enabled, it selects the daily tab and rebuilds it from current game
    /// data.
    /// </summary>
    private void OnEnable()
    {
        togo_click(0);
    }

    /// <summary>
    /// 任务分类标签点击
    /// </summary>
    /// <param name="index"></param>
    public void togo_click(int index)
    {
        // The light and dark lists are indexed in parallel, so togo_dark_list must hold at least
        // as many entries as togo_light_list. Only the tab at index is highlighted.
        for (int i = 0; i < togo_light_list.Count; i++)
        {
            if (i == index)
            {
                togo_light_list[i].SetActive(true);
                togo_dark_list[i].SetActive(false);
            }
            else
            {
                togo_light_list[i].SetActive(false);
                togo_dark_list[i].SetActive(true);

            }
        }



        // reset_pos defaults to true, so switching tabs also resizes the container and scrolls it
        // back to the top.
        StartCoroutine(init_ui(index));
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private IEnumerator init_ui(int index, bool reset_pos = true)
    {

        //隐藏掉所有容器
        for (int i = 0; i < current_item_list.Count; i++)
        {
            // Every pooled row starts hidden with its claimed marker off. Rows are then re-enabled
            // and re-ordered one by one below, so nothing from the previous tab stays visible.
            current_item_list[i].gameObject.SetActive(false);
            current_item_list[i].rewardedObj.SetActive(false);
            current_item_list[i].transform.SetSiblingIndex(0);
        }

        // count is the number of rows shown, and change_grid_size uses it to size the scroll
        // container.
        int count = 0;

        if (index == 0)
        {
            //初始化日常任务
            int item_index = 0;
            // Claimed rows get sibling indexes counting down from 99, which pushes them toward the
            // end of the container behind the rows placed at their own item_index.
            int resort_index = 99;
            //item_index对应了current_item_list的索引
            count = Game_Data.daliytask.Count;
            // Rows follow the enumeration order of Game_Data.daliytask. item_index counts rows in
            // that order and selects the matching pooled row.
            foreach (int key in Game_Data.daliytask.Keys)
            {
                DaliyTask data = Game_Data.daliytask[key];

                task_item info = null;
                // A pooled row is reused while one is left; past the end of the pool, a new row is
                // instantiated under Contaner and appended to current_item_list.
                if (item_index < current_item_list.Count)
                {
                    info = current_item_list[item_index];
                    current_item_list[item_index].gameObject.SetActive(true);
                }
                else
                {
                    if (task_element == null)
                    {
                        task_element = Resources.Load("Prefabs/UI/task_element") as GameObject;
                    }

                    GameObject task_obj = GameObject.Instantiate<GameObject>(task_element);
                    task_obj.transform.SetParent(Contaner);

                    info = task_obj.GetComponent<task_item>();
                    current_item_list.Add(info);

                }

                // item_click reads task_id back from the row to find the task to claim.
                info.task_id = key;

                string reward = Base_Data.daliy_task[key].Reward;

                string item_reward = Base_Data.daliy_task[key].ItemReward;
                string resource_reward = Base_Data.daliy_task[key].ResourcesReward;
                string fish_reward = Base_Data.daliy_task[key].FishReward;

                // "-1" marks an absent extra reward. Other values are appended as type 5, 6 or 7
                // entries; for example, Reward "0_100" with ItemReward "501_2" becomes
                // "0_100|5_501_2".
                if (!item_reward.Equals("-1"))
                {
                    reward = reward + "|5_" + item_reward;
                }
                if (!resource_reward.Equals("-1"))
                {
                    reward = reward + "|6_" + resource_reward;
                }
                if (!fish_reward.Equals("-1"))
                {
                    reward = reward + "|7_" + fish_reward;
                }

                show_reward(info, reward);


                string detail_key = Base_Data.daliy_task[key].Detail;

                info.titleText.text = Language_manager.get_value(Define.string_type.Task, detail_key);

                int need_count = Base_Data.daliy_task[key].Count;
                int current_count = Game_Data.daliytask[key].count;

                info.countText.gameObject.SetActive(true);

                // A completed task shows need/need in yellow. Its mask, which acts as the claim
                // button, is active only while data.rewarded is false, and the claimed marker
                // mirrors that flag.
                if (current_count >= need_count)
                {
                    info.countText.text = "<color=" + Define.UI_color_str_yellow + ">"
                                        + need_count + "</color>/" + need_count;

                    info.mask.SetActive(!data.rewarded);
                    info.rewardedObj.SetActive(data.rewarded);
                    if (data.rewarded)
                    {
                        // Claimed tasks take the next index down from resort_index, so they
                        // collect at the end.
                        info.transform.SetSiblingIndex(resort_index--);
                    }
                    else
                    {
                        // Completed but unclaimed tasks keep their own position near the top.
                        info.transform.SetSiblingIndex(item_index);
                    }
                }
                else
                {
                    // Tasks still in progress show current/need in red and have no claim button.
                    info.mask.SetActive(false);
                    info.countText.text = "<color=" + Define.UI_color_str_red + ">"
                                        + current_count + "</color>/" + need_count;
                }

                // The click handler is reassigned on every redraw, because the same pooled row can
                // serve a daily, level or main-line entry depending on the tab.
                MyButton.Get(info.mask).onClick = item_click;
                Common.setButtonEventListener(info.mask);
                item_index++;

            }
        }
        else
        {
            // Tab 1 uses the same item_index and resort_index scheme, with the three level rows
            // filling pool slots 0 to 2.
            int item_index = 0;
            int resort_index = 99;
            //item_index对应了current_item_list的索引
            count = 0;

            //显示关卡奖励

            string[] diff = new string[] { Language_manager.get_value(Define.string_type.Tip, "difficulty_1"), 
                Language_manager.get_value(Define.string_type.Tip, "difficulty_2"), 
                Language_manager.get_value(Define.string_type.Tip, "difficulty_3") };

            // i is the difficulty (1 to 3) and indexes last_rewarded_level, pass_level and the
            // diff label array.
            for (int i = 1; i <= 3; i++)
            {
                task_item info = null;
                if (item_index < current_item_list.Count)
                {
                    info = current_item_list[item_index];
                    current_item_list[item_index].gameObject.SetActive(true);
                }

                // Level rows show no progress counter, only the reward icons.
                info.countText.gameObject.SetActive(false);

                // Levels are counted linearly per difficulty at 5 sub-levels per map.
                // last_rewarded_level is the last level whose reward was claimed, and pass_level
                // is the highest level cleared.
                int last_pass_level = Game_Data.last_rewarded_level[i];
                int current_reward_level = last_pass_level;
                int pass_level = Game_Data.pass_level[i];
                // (map_area.Count - 1) * 5 is the top claimable level. Below it, the next reward
                // is last + 1; at the top, the row stays on the last level and shows the claimed
                // marker.
                if (last_pass_level < (Base_Data.map_area.Count - 1) * 5)
                {
                    current_reward_level = last_pass_level + 1;
                }
                else
                {
                    info.rewardedObj.SetActive(true);
                }


                string current_level = "1_1_1";

                int map = 0;
                int min_level = 0;
                // This converts the linear level number into map and sub-level. For example, 7
                // gives map 2, level 2; 10 gives map 2, level 5 rather than map 3, level 0; and 0
                // gives map 1, level 0, which is bumped to 1.
                if (current_reward_level % 5 == 0 && current_reward_level != 0)
                {
                    map = current_reward_level / 5;
                    min_level = 5;
                }
                else
                {
                    map = current_reward_level / 5 + 1;
                    min_level = current_reward_level % 5;
                    if (min_level == 0)
                    {
                        min_level = 1;
                    }
                }

                // The key has the form map_difficulty_level. It indexes Base_Data.bossCd_Data, and
                // delay_appy_level_reward splits it apart again.
                current_level = map + "_" + i + "_" + min_level;

                info.key = current_level;

                info.titleText.text = Language_manager.get_value(Define.string_type.Tip, "pass_level")
                                      + diff[i - 1] + Language_manager.get_value(Define.string_type.Tip, "difficulty")
                                      + map + "-" + min_level;

                string reward = Base_Data.bossCd_Data[current_level].reward;

                show_reward(info, reward);

                // A reward is claimable while cleared levels are ahead of claimed ones. Such rows
                // move to the top, and the rest go to the end via resort_index.
                if (last_pass_level < pass_level)
                {
                    info.mask.SetActive(true);
                    info.transform.SetSiblingIndex(item_index);
                }
                else
                {
                    info.mask.SetActive(false);
                    info.transform.SetSiblingIndex(resort_index--);
                }

                MyButton.Get(info.mask).onClick = level_item_click;
                Common.setButtonEventListener(info.mask);
                item_index++;
            }


            // The three level rows are counted here, and main-line rows start at pool index 3.
            count = 3;
            item_index = 3;

            count += Game_Data.forevertask.Count;

            // The god-level progress for main-line task 6 is refreshed before its row is built.
            seach_god();


            //初始化主线任务
            foreach (ForeverTask data in Game_Data.forevertask.Values)
            {
                task_item info = null;
                if (item_index < current_item_list.Count)
                {
                    info = current_item_list[item_index];
                    current_item_list[item_index].gameObject.SetActive(true);
                }
                else
                {
                    if (task_element == null)
                    {
                        task_element = Resources.Load("Prefabs/UI/task_element") as GameObject;
                    }

                    GameObject task_obj = GameObject.Instantiate<GameObject>(task_element);
                    task_obj.transform.SetParent(Contaner);

                    info = task_obj.GetComponent<task_item>();
                    current_item_list.Add(info);
                }

                // last_subid is the last claimed sub-task, so the row shows the next one. For
                // example, id 2 with last_subid 3 looks up "2_4"; if that key is missing, it falls
                // back to "2_3" and flags the chain as finished.
                int task_ID = data.id;
                int sub_ID = data.last_subid;//已经完成的任务的subid
                string s_key = task_ID + "_" + (sub_ID + 1);

                bool isMax = false;
                if (!Base_Data.foever_task.ContainsKey(s_key))
                {
                    //当前任务已经完成过最大值。
                    s_key = task_ID + "_" + (sub_ID);
                    current_item_list[item_index].gameObject.SetActive(true);
                    isMax = true;
                }

                ForeverTask_Data task_data = Base_Data.foever_task[s_key];

                info.titleText.text = Language_manager.get_value(Define.string_type.Task, task_data.Detail);

                info.key = s_key;

                string reward = task_data.Reward;

                string item_reward = task_data.ItemReward;
                string resource_reward = task_data.ResourcesReward;
                string fish_reward = task_data.FishReward;

                if (!item_reward.Equals("-1"))
                {
                    reward = reward + "|5_" + item_reward;
                }
                if (!resource_reward.Equals("-1"))
                {
                    reward = reward + "|6_" + resource_reward;
                }
                if (!fish_reward.Equals("-1"))
                {
                    reward = reward + "|7_" + fish_reward;
                }
                show_reward(info, reward);

                // Once the required count is reached, an unfinished chain offers the claim button,
                // while a finished chain shows the claimed marker instead.
                if (data.count >= task_data.Count)
                {

                    if (!isMax)
                    {
                        info.mask.SetActive(true);
                        info.countText.text = "<color=" + Define.UI_color_str_yellow + ">"
                                            + task_data.Count + "</color>/" + task_data.Count;
                        // item_index - 3 is the row's 0-based position among main-line rows, so
                        // claimable main-line rows move to the top of the container alongside the
                        // level rows.
                        info.transform.SetSiblingIndex(item_index - 3);
                    }
                    else
                    {
                        info.mask.SetActive(false);
                        info.rewardedObj.SetActive(true);
                        info.countText.text = "<color=" + Define.UI_color_str_yellow + ">"
                                        + task_data.Count + "</color>/" + task_data.Count;
                        // A finished chain is sent toward the end, like claimed daily tasks.
                        info.transform.SetSiblingIndex(resort_index--);
                    }

                }
                else
                {
                    // Main-line tasks still in progress show data.count/required in red with no
                    // claim button.
                    info.mask.SetActive(false);
                    info.countText.text = "<color=" + Define.UI_color_str_red + ">"
                                        + data.count + "</color>/" + task_data.Count;

                }

                MyButton.Get(info.mask).onClick = forever_task_item_click;
                Common.setButtonEventListener(info.mask);
                item_index++;
            }

        }

        // Every caller in this class passes reset_pos as true, so each redraw resizes the grid and
        // scrolls back to the top.
        if (reset_pos)
        {
            change_grid_size(count);

        }

        yield return null;
    }

    /// <summary>
    /// 日常任务领取点击触发事件
    /// </summary>
    /// <param name="go"></param>
    private void item_click(GameObject go)
    {
        // Clicks are dropped while any request is still waiting for its callback.
        if (!Define.has_call_back)
        {
            return;
        }

        // The mask is a child of the row, so the task_item component is read from its parent.
        task_item info = go.transform.parent.GetComponent<task_item>();
        DaliyTask data = Game_Data.daliytask[info.task_id];

        // The selected id is kept in a field because RewardDailyTaskCallClick reads it when the
        // reply arrives.
        select_daliy_task_id = info.task_id;

        if (data.rewarded)
        {
            //已领取过
        }
        else
        {
            // The row switches to claimed immediately, before the server replies, and the
            // callback's redraw then rebuilds it from Game_Data.
            apply_to_reward();
            info.mask.SetActive(false);
            info.rewardedObj.SetActive(true);
        }
    }
    private void apply_to_reward()
    {
        // item_click already drops clicks while a request is pending; this guard repeats it.
        if (!Define.has_call_back)
        {
            return;
        }
        ActionParam param = new ActionParam();
        param["ID"] = select_daliy_task_id;

        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream);

        // Sends action 1080 with the task ID. Clearing has_call_back blocks other claims and the
        // back button until RewardDailyTaskCallClick sets it again, and the timeout timer runs
        // until then.
        Net.Instance.Send(1080, RewardDailyTaskCallClick, param, true);
        Define.has_call_back = false;

        TimeOutManager.getInstance().start_timer();
        return;
    }
    private void RewardDailyTaskCallClick(ActionResult actionResult)
    {
        // The reward string is rebuilt from Base_Data in the same way init_ui builds it for
        // display, so the amounts granted match the icons shown.
        int task_id = select_daliy_task_id;
        string reward = Base_Data.daliy_task[task_id].Reward;
        string item_reward = Base_Data.daliy_task[task_id].ItemReward;
        string resource_reward = Base_Data.daliy_task[task_id].ResourcesReward;
        string fish_reward = Base_Data.daliy_task[task_id].FishReward;
        if (!item_reward.Equals("-1"))
        {
            reward = reward + "|5_" + item_reward;
        }
        if (!resource_reward.Equals("-1"))
        {
            reward = reward + "|6_" + resource_reward;
        }
        if (!fish_reward.Equals("-1"))
        {
            reward = reward + "|7_" + fish_reward;
        }

        Common.log("日常任务奖励:" + reward);

        this.reward(reward);

        // Marking the task rewarded before the redraw makes init_ui show it as claimed and move it
        // to the end of the list.
        Game_Data.daliytask[select_daliy_task_id].rewarded = true;
        StartCoroutine(init_ui(0, true));

        // Releasing the flag and stopping the timer reopens the menu to the next request.
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }

    /// <summary>
    /// 遍历设置奖励显示
    /// </summary>
    /// <param name="info"></param>
    /// <param name="reward"></param>
    public void show_reward(task_item info, string reward)
    {
        // reward is a '|'-separated list of entries. Types 0 to 4 use type_value, and types 5 to 7
        // use type_id_count.
        string reward_data = reward;

        //隐藏所有item
        for (int i = 0; i < 5; i++)
        {
            // item_img_list and item_count_list must each hold at least five slots; a string with
            // more than five recognised entries would index past them.
            info.item_img_list[i].gameObject.SetActive(false);
        }

        int index = 0;
        // For example, "0_100|5_501_2" fills slot 0 with the gold icon and 100, and slot 1 with
        // the icon for plant 501 and 2.
        string[] items = reward_data.Split('|');
        for (int i = 0; i < items.Length; i++)
        {
            string[] p = items[i].Split('_');
            // Only recognised types 0 to 7 consume a slot; any other type is skipped without
            // advancing index.
            int type = int.Parse(p[0]);
            switch (type)
            {
                case 0:
                    {
                        //金币
                        int value = int.Parse(p[1]);
                        info.item_img_list[index].sprite = Preload.getInstance().GoldSprite;
                        info.item_img_list[index].gameObject.SetActive(true);
                        info.item_count_list[index].text = value.ToString();
                        index++;
                    } break;
                case 1:
                    {
                        //经验
                        int value = int.Parse(p[1]);
                        info.item_img_list[index].sprite = Preload.getInstance().ExpSprite;
                        info.item_img_list[index].gameObject.SetActive(true);
                        info.item_count_list[index].text = value.ToString();
                        index++;
                    } break;
                case 2:
                    {
                        //防御塔材料
                        int value = int.Parse(p[1]);
                        info.item_img_list[index].sprite = Preload.getInstance().TribeBoomSprite;
                        info.item_img_list[index].gameObject.SetActive(true);
                        info.item_count_list[index].text = value.ToString();
                        index++;
                    } break;
                case 3:
                    {
                        //钻石
                        int value = int.Parse(p[1]);
                        info.item_img_list[index].sprite = Preload.getInstance().DiamondSprite;
                        info.item_img_list[index].gameObject.SetActive(true);
                        info.item_count_list[index].text = value.ToString();
                        index++;
                    } break;
                case 4:
                    {
                        //信仰值
                        int value = int.Parse(p[1]);
                        info.item_img_list[index].sprite = Preload.getInstance().FaithSprite;
                        info.item_img_list[index].gameObject.SetActive(true);
                        info.item_count_list[index].text = value.ToString();
                        index++;
                    } break;
                case 5:
                    {
                        //道具
                        int id = int.Parse(p[1]);
                        int value = int.Parse(p[2]);
                        // Item ids of 501 and above take their icon from Base_Data.plant, and
                        // lower ids take it from Base_Data.item.
                        if (id >= 501)
                        {
                            info.item_img_list[index].gameObject.SetActive(true);
                            info.item_count_list[index].text = value.ToString();
                            info.item_img_list[index].sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_ITEM, Base_Data.plant[id].icon_index);
                        }
                        else
                        {
                            info.item_img_list[index].gameObject.SetActive(true);
                            info.item_count_list[index].text = value.ToString();
                            info.item_img_list[index].sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_ITEM, Base_Data.item[id].icon_index);
                        }

                        index++;
                    } break;
                case 6:
                    {
                        //材料
                        int id = int.Parse(p[1]);
                        int value = int.Parse(p[2]);
                        info.item_img_list[index].sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_MATERIAL, Base_Data.material[id].icon_index);
                        info.item_img_list[index].gameObject.SetActive(true);
                        info.item_count_list[index].text = value.ToString();
                        index++;
                    } break;
                case 7:
                    {
                        //鱼奖励
                        int id = int.Parse(p[1]);
                        int value = int.Parse(p[2]);
                        info.item_img_list[index].sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_FISH, Base_Data.fish[id].icon_index);
                        info.item_img_list[index].gameObject.SetActive(true);
                        info.item_count_list[index].text = value.ToString();
                        index++;
                    } break;
            }
        }
    }

    /// <summary>
    /// Parses the same reward format as show_reward and applies each entry to game state. Gold,
    /// experience, diamonds and faith go through the UI root manager, type 2 raises the tribe's
    /// boom value, and types 5 to 7 go to the warehouse.
    /// </summary>
    private void reward(string r)
    {
        string[] items = r.Split('|');
        for (int i = 0; i < items.Length; i++)
        {
            string[] p = items[i].Split('_');
            int type = int.Parse(p[0]);

            switch (type)
            {
                case 0:
                    {
                        int value = int.Parse(p[1]);
                        Define.UI_Root_mngr.add_gold(value);
                    } break;
                case 1:
                    {
                        int value = int.Parse(p[1]);
                        Define.UI_Root_mngr.add_exp(value);
                    } break;
                case 2:
                    {
                        int value = int.Parse(p[1]);
                        Game_Data.tribe.boom += value;
                    } break;
                case 3:
                    {
                        int value = int.Parse(p[1]);
                        Define.UI_Root_mngr.add_diamond(value);
                    } break;
                case 4:
                    {
                        int value = int.Parse(p[1]);
                        Define.UI_Root_mngr.add_faith(value);
                    } break;
                case 5:
                    {
                        //道具
                        int id = int.Parse(p[1]);
                        int value = int.Parse(p[2]);
                        // Items are added to an existing stock entry or created, and either way
                        // flagged as new in item_is_new.
                        if (Game_Data.warehouse_stock.items.ContainsKey(id))
                        {
                            Game_Data.warehouse_stock.items[id] += value;
                            Game_Data.warehouse_stock.item_is_new[id] = true;
                        }
                        else
                        {
                            Game_Data.warehouse_stock.items.Add(id, value);
                            Game_Data.warehouse_stock.item_is_new.Add(id, true);
                        }
                   
                    } break;
                case 6:
                    {
                        //材料
                        int id = int.Parse(p[1]);
                        int value = int.Parse(p[2]);
                        // Materials and fishes are added to the entry already stored at id, with
                        // no creation path.
                        Game_Data.warehouse_stock.materials[id] += value;
                    } break;
                case 7:
                    {
                        //鱼奖励
                        int id = int.Parse(p[1]);
                        int value = int.Parse(p[2]);
                        Game_Data.warehouse_stock.fishes[id] += value;
                    } break;
            }
        }

        // One localized tip is shown per claim, after all entries are applied.
        string tip = Language_manager.get_value(Define.string_type.Tip, "get_reward");
        Common.tip(tip);
        Common.log(r);
    }

    /// <summary>
    /// 冒险关卡奖励领取点击触发
    /// </summary>
    /// <param name="go"></param>
    private void level_item_click(GameObject go)
    {
        // Unlike the other click handlers, this one does not check has_call_back:
        // apply_level_reward defers the request instead of dropping it.
        task_item info = go.transform.parent.GetComponent<task_item>();
        level_reward_key = info.key;
        apply_level_reward();

        info.mask.SetActive(false);
        info.rewardedObj.SetActive(true);
    }
    private void apply_level_reward()
    {
        // Only one request may be in flight, and Define.has_call_back is false until a callback
        // clears it. The level claim retries every 0.1 s instead of dropping the click; a later
        // click while it waits replaces it.
        if (!Define.has_call_back)
        {
            CancelInvoke("delay_appy_level_reward");
            Invoke("delay_appy_level_reward", 0.1f);
            return;
        }
        delay_appy_level_reward();
    }
    private void delay_appy_level_reward()
    {
        // The flag is checked again because the pending callback may still not have arrived; the
        // method keeps rescheduling itself until it is free.
        if (!Define.has_call_back)
        {
            Invoke("delay_appy_level_reward", 0.1f);
            return;
        }
        // The key from init_ui splits as map_difficulty_level. For example, "2_1_2" sends BigLevel
        // 2, Difficulty 1, SmallLevel 2.
        string[] keys = level_reward_key.Split('_');
        int map = int.Parse(keys[0]);
        int diff = int.Parse(keys[1]);
        int level = int.Parse(keys[2]);
        Common.log("" + level_reward_key);
        ActionParam param = new ActionParam();

        param["BigLevel"] = map;
        param["SmallLevel"] = level;
        param["Difficulty"] = diff;

        // The key is copied before sending, so a later click that overwrites level_reward_key
        // cannot change what the callback credits.
        sent_level_reward_key = level_reward_key;
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream);
        // Sends action 1082. has_call_back stays false until level_reward_callback runs.
        Net.Instance.Send(1082, level_reward_callback, param, true);

        Define.has_call_back = false;

        TimeOutManager.getInstance().start_timer();
    }

    /// <summary>
    /// 冒险关卡奖励领取后回调结果处理
    /// </summary>
    /// <param name="resurt"></param>
    private void level_reward_callback(ActionResult resurt)
    {
        // The reward comes from Base_Data for the key that was actually sent, not for the latest
        // click.
        string reward = Base_Data.bossCd_Data[sent_level_reward_key].reward;

        this.reward(reward);

        string[] keys = sent_level_reward_key.Split('_');
        int map = int.Parse(keys[0]);
        int diff = int.Parse(keys[1]);
        int level = int.Parse(keys[2]);

        // Advancing the claimed level for this difficulty makes the redraw show the next level.
        // For example, 6 becomes 7, and the row then offers level 8, shown as map 2-3.
        Game_Data.last_rewarded_level[diff]++;

        StartCoroutine(init_ui(1, true));

        Define.has_call_back = true;

        TimeOutManager.getInstance().stop_timer();
    }

    /// <summary>
    /// 主线任务点击触发
    /// </summary>
    /// <param name="go"></param>
    private void forever_task_item_click(GameObject go)
    {
        // New main-line clicks are refused while a request is pending. This keeps forever_task_key
        // unchanged until forever_reward_callback reads it.
        if (!Define.has_call_back)
        {
            return;
        }

        task_item info = go.transform.parent.GetComponent<task_item>();
        forever_task_key = info.key;

        apply_forever_task();

        info.mask.SetActive(false);
        info.rewardedObj.SetActive(true);
    }

    /// <summary>
    /// 执行主线任务奖励
    /// </summary>
    private void apply_forever_task()
    {
        // Entry point for a main-line claim. The work happens in delay_appy_forever_reward, which
        // also holds the retry path.
        delay_appy_forever_reward();
    }

    private void delay_appy_forever_reward()
    {
        // If a request is pending, the send is rescheduled every 0.1 s, and any earlier scheduled
        // attempt is cancelled first.
        if (!Define.has_call_back)
        {
            this.CancelInvoke("delay_appy_forever_reward");
            Invoke("delay_appy_forever_reward", 0.1f);
            return;
        }

        // The key from init_ui splits as taskId_subId, and both parts are sent with action 1083.
        string[] keys = forever_task_key.Split('_');
        int taskId = int.Parse(keys[0]);
        int subId = int.Parse(keys[1]);

        Common.log("主线任务：" + forever_task_key);

        ActionParam param = new ActionParam();
        param["ID"] = taskId;
        param["SubID"] = subId;

        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream);
        Net.Instance.Send(1083, forever_reward_callback, param, true);

        Define.has_call_back = false;

        TimeOutManager.getInstance().start_timer();
    }
    private void forever_reward_callback(ActionResult result)
    {
        // forever_task_key is read at reply time; no second main-line claim can be sent while this
        // one is pending.
        string key = forever_task_key;

        string reward = Base_Data.foever_task[key].Reward;
        string item_reward = Base_Data.foever_task[key].ItemReward;
        string resource_reward = Base_Data.foever_task[key].ResourcesReward;
        string fish_reward = Base_Data.foever_task[key].FishReward;
        if (!item_reward.Equals("-1"))
        {
            reward = reward + "|5_" + item_reward;
        }
        if (!resource_reward.Equals("-1"))
        {
            reward = reward + "|6_" + resource_reward;
        }
        if (!fish_reward.Equals("-1"))
        {
            reward = reward + "|7_" + fish_reward;
        }
        this.reward(reward);

        string[] keys = key.Split('_');
        int taskId = int.Parse(keys[0]);
        int subId = int.Parse(keys[1]);


        // Advancing last_subid makes the redraw look up the next sub-task, or the finished state
        // when that key is missing.
        Game_Data.forevertask[taskId].last_subid++;

        StartCoroutine(init_ui(1, true));

        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }

    /// <summary>
    /// 点击返回菜单
    /// </summary>
    public void back()
    {
        // Leaving the menu is blocked while a claim is waiting for its reply.
        if (!Define.has_call_back)
        {
            return;
        }
        Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Op_Menu, false, false);
    }

    private void remove_obj()
    {
        for (int i = 0; i < current_item_list.Count; i++)
        {
            GameObject.Destroy(current_item_list[i]);
        }
        current_item_list.Clear();
    }

    /// <summary>
    /// 滚动条滑动触发事件
    /// </summary>
    public void scroll_rect_value_changed()
    {
        // The arrow is shown by default and hidden once the container has moved above the starting
        // position set by change_grid_size.
        arrow.SetActive(true);
        if (Contaner.localPosition.y > (ScrollMask.rect.height - Contaner.rect.height) / 2)
        {
            arrow.SetActive(false);
        }
    }
    private void change_grid_size(int count)
    {
        // At least six rows' worth of height is kept even when fewer rows are shown.
        if (count < 6)
            count = 6;
        // Each row is 124 units tall with a 4-unit gap between rows. For example, 10 rows give 124
        // * 10 + 9 * 4 = 1276.
        Contaner.sizeDelta = new Vector2(416f, (float)(124 * count + (count - 1) * 4));
        // Half the height difference between mask and container moves the container to its
        // starting scroll position; with centered pivots, this aligns its top with the mask's top.
        Contaner.localPosition = new Vector2(0, (ScrollMask.rect.height - Contaner.rect.height) / 2);
    }

    /// <summary>
    /// 判断神的等级是否达到，如果达到最后一次任务是否完成
    /// </summary>
    private void seach_god()
    {
        // Finds the highest level among all gods in Game_Data.gods.
        int maxLevel = 0;
        foreach (God item in Game_Data.gods.Values)
        {
            if (item.level > maxLevel)
                maxLevel = item.level;
        }

        // Each 5 god levels count as one step. For example, a highest level of 17 gives 3, and
        // task 6's count is set to 15; below level 5, nothing changes.
        int count = maxLevel / 5;
        if (count >= 1)
        {
            int taskID = 6;

            foreach (ForeverTask item in Game_Data.forevertask.Values)
            {
                if (item.id == taskID)
                {
                    // The count is overwritten rather than added to, so it always reflects the
                    // current highest god level.
                    item.count = 5 * count;
                }
            }
        }
    }

    /// <summary>
    /// 排序日常任务
    /// </summary>
    private void sort_daliy_task()
    {
        // list_1 holds completed but unclaimed tasks, list_3 tasks still in progress, and list_2
        // claimed tasks.
        List<DaliyTask> list_1 = new List<DaliyTask>();
        List<DaliyTask> list_2 = new List<DaliyTask>();
        List<DaliyTask> list_3 = new List<DaliyTask>();

        foreach (DaliyTask task in Game_Data.daliytask.Values)
        {
            if (task.rewarded)
            {
                list_2.Add(task);
                continue;
            }

            int need_count = Base_Data.daliy_task[task.id].Count;
            int current_count = Game_Data.daliytask[task.id].count;
            if (current_count >= need_count)
            {
                list_1.Add(task);
            }
            else
            {
                list_3.Add(task);
            }
        }

        // The dictionary is emptied and refilled in the order completed, in progress, claimed,
        // with the same id keys and task objects as before.
        Game_Data.daliytask.Clear();
        foreach(var item in list_1)
        {
            Game_Data.daliytask.Add(item.id, item);
        }
        foreach(var item in list_3)
        {
            Game_Data.daliytask.Add(item.id, item);

        }
        foreach(var item in list_2)
        {
            Game_Data.daliytask.Add(item.id, item);

        }
    }
}
