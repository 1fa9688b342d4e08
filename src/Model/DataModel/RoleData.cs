using System.Collections.Generic;

using Model.Enum;
using GameServer.Script.Model.DataModel;

namespace Model.DataModel
{
    /// <summary>
    /// Only tutoralDatas is created here; every other collection stays null until it is assigned or
    /// deserialized, so readers must check for null. With default Newtonsoft.Json settings,
    /// TribeAge and rankPostion travel as numbers.
    /// </summary>
    public class RoleData
    {


        /// <summary>
        /// 角色ID
        /// </summary>
        public int RoleId { get; set; }
        /// <summary>
        /// 玩家名称
        /// </summary>
        public string RoleName { get; set; }
        /// <summary>
        /// 角色部落时代
        /// </summary>
        public Tribe_Age_Type TribeAge { get; set; }
        /// <summary>
        /// 角色等级
        /// </summary>
        public int Level { get; set; }
        /// <summary>
        /// 角色经验
        /// </summary>
        public int Exp { get; set; }
        /// <summary>
        /// 角色金币
        /// </summary>
        public int Gold { get; set; }
        /// <summary>
        /// 角色繁荣度
        /// </summary>
        public int Prosperity { get; set; }
        /// <summary>
        /// 信仰
        /// </summary>
        public int Faith { get; set; }
        /// <summary>
        /// 钻石
        /// </summary>
        public int Diamond { get; set; }
        /// <summary>
        /// 胜点
        /// </summary>
        public int WinPoints { get; set; }

        /// <summary>
        /// 段位
        /// </summary>
        public RankTypeEnum rankPostion { get; set; }
        /// <summary>
        /// 所有的神数据
        /// </summary>
        public List<GodData> godDatas;

        /// <summary>
        /// Each entry places a GodId at an Index; nothing here checks that the GodId also appears
        /// in godDatas.
        /// </summary>
        public List<GodEquipment> godEquipmentDatas;

        /// <summary>
        /// PVE英雄出征数据
        /// </summary>
        public Dictionary<int, ArmyHeroData> PVEArmyHeroDatas;
        /// <summary>
        /// PVP英雄出征数据
        /// </summary>
        public Dictionary<int, ArmyHeroData> PVPArmyHeroDatas;
        /// <summary>
        /// 角色英雄数据字典（key:HeroId,Value：HeroData）
        /// </summary>
        public Dictionary<int, HeroData> heroDatadDictionary;
        /// <summary>
        /// 角色资源数据字典（Key:type,Value：资源Data）
        /// </summary>
        public Dictionary<int, ResourcesData> resourcesDatas;

        //! 物品背包
        public Dictionary<int, ResourcesData> itemBagDatas;
        //! 鱼篓
        public Dictionary<int, ResourcesData> creelBagDatas;

        /// <summary>
        /// 图腾集合
        /// </summary>
        public Dictionary<int, TotemData> TotemDatas;

        /// <summary>
        /// 已改变的英雄ID集合
        /// </summary>
        public List<int> changeHeroIDlist;
        /// <summary>
        /// 好友数据集合
        /// </summary>
        public List<FriendsData> FriendsDatasList;
        /// <summary>
        /// 教学集合
        /// </summary>
        public Dictionary<Define.Tutoral_Type, TutoralSData> tutoralDatas = new Dictionary<Define.Tutoral_Type, TutoralSData>();
        /// <summary>
        /// 技能点
        /// </summary>
        public int SkillPoints { get; set; }

        /// <summary>
        /// Same name and type as FriendsData.HeadImg.
        /// </summary>
        public string HeadImg { get; set; }
    }
}
