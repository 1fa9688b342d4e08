using System;
/*资源对象*/
namespace Model.DataModel
{
    /// <summary>
    /// Value type for the resource, item bag and creel dictionaries in RoleData.
    /// </summary>
    public class ResourcesData
    {
        /// <summary>
        /// 类型
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// 资源数量
        /// </summary>
        public int Count { get; set; }
    }
}
