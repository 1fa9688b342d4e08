using System;

namespace Model.DataModel
{
    /// <summary>
    /// NeedTime is a duration, not a point in time; no start time is stored with it.
    /// </summary>
    public class LandData
    {
        /// <summary>
        /// 地块Id
        /// </summary>
        public int LandId { get; set; }
        /// <summary>
        /// 种子Id
        /// </summary>
        public int SeedId { get; set; }
        /// <summary>
        /// 成熟时间
        /// </summary>
        public TimeSpan NeedTime { get; set; }
    }
}
