using System;

namespace Model.DataModel
{
    /// <summary>
    /// 方便返回客服端数据
    /// </summary>
    public class FriendsData
    {
        /// <summary>
        /// 角色名称
        /// </summary>
        public string RoleName { get; set; }
        /// <summary>
        /// 角色头像
        /// </summary>
        public string HeadImg { get; set; }
        /// <summary>
        /// 角色ID
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 下线时间时间
        /// </summary>
        public DateTime LoginDateTime { get; set; }
        /// <summary>
        /// 创建角色时间
        /// </summary>
        public DateTime CreateTime { get; set; }
    }
}
