/*
 * Daily sign-in record for a user: days signed so far and the time of the last sign-in.
 */
using System;

namespace Model.DataModel
{
    public class UserDailyRestrainData
    {
        /// <summary>
        /// 玩家已签到天数
        /// </summary>
        public int TotalSignDay { get; set; }

        /// <summary>
        /// 上次签到时间-用于服务器判断是否要给玩家推送签到面板奖励
        /// </summary>
        public DateTime LastSignInTime { get; set; }
    }
}
