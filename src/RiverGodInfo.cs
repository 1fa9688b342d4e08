/*
 * Plain data holder for task and reward state, with several id fields and reward flags.
 */
using System;

public class RiverGodInfo : Object
{
    public int complete_reward_id;
    public bool IsRewardToday;
    public int task_id;
    public int task_table_id;
    public int table_task_id;
    public bool isRewwarded;

    public RiverGodInfo()
    {
    }
}
