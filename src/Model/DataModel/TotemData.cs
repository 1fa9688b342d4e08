namespace Model.DataModel
{
    /// <summary>
    /// Value of RoleData.TotemDatas: a table ID and the count held.
    /// </summary>
    public class TotemData
    {
        /// <summary>
        /// 数据表ID
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 道具数量
        /// </summary>
        public int Count { get; set; }
    }
}
