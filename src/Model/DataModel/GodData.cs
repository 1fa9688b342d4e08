namespace Model.DataModel
{
    /// <summary>
    /// Element of RoleData.godDatas; level and faith are plain values with no range checks.
    /// </summary>
    public class GodData
    {

        /// <summary>
        /// 上阵神ID
        /// </summary>
        public int GodId { get; set; }

        /// <summary>
        /// 神类型
        /// </summary>
        public int GodType { get; set; }

        /// <summary>
        /// 神的等级
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// 当前信仰
        /// </summary>
        public int CurrentFaith { get; set; }

    }
}
