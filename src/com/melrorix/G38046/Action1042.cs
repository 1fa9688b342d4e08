/*
 * Loads the river god tasks into Game_Data.river_data. The reply starts with a completion reward
 * ID and a rewarded-today flag that every task shares, followed by one record per task, keyed by
 * task_id.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using ProtoBuf;
using P31RestKit;

namespace com.melrorix.G38046
{
    public class Action1042 : GameAction
    {
        ActionResult actionResult;
        public Action1042()
            : base(1042)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
        }
        protected override void DecodePackage(NetReader reader)
        {
            // The task list is cleared first, so tasks missing from this reply do not survive from
            // an earlier load.
            Game_Data.river_data.Clear();
            // These two values come before the task count and are read once, then copied into
            // every task entry inside the loop.
            int river_reward_id = reader.getInt();
            // Convert.ToBoolean treats any non-zero byte as true.
            bool isReward = Convert.ToBoolean(reader.getByte());
            int count = reader.getInt();
            for (int i = 0; i < count; i++)
            {
                RiverGodInfo rive_info = new RiverGodInfo();
                rive_info.complete_reward_id = river_reward_id;
                rive_info.IsRewardToday = isReward;
                reader.recordBegin();
                rive_info.task_id = reader.getInt();
                rive_info.task_table_id = reader.getInt();
                rive_info.table_task_id = reader.getInt();
                // Each task's own rewarded flag is a byte, converted the same way as the shared
                // flag.
                rive_info.isRewwarded = Convert.ToBoolean(reader.getByte());
                reader.recordEnd();
                Game_Data.river_data.Add(rive_info.task_id, rive_info); 
            }
        }
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }
    }
}
