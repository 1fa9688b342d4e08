/*
 * Per-hero state for a role: identity and level, extra stats, daily fish-eating counters, and
 * lists of totems, skills and talents. The three lists are created inline, so a new instance never
 * holds null collections.
 */
using System;
using System.Collections.Generic;

namespace Model.DataModel
{
    /// <summary>
    /// RoleData stores these in a dictionary keyed by int, which its comment says is HeroId.
    /// </summary>
    public class HeroData
    {

        /// <summary>
        /// The eight Extra_ stats are public fields, not properties, and start at zero on a new
        /// instance.
        /// </summary>
        public int Extra_Armor_Rating;
        public int Extra_Attack_Speed;
        public int Extra_Critical_Chance;
        public int Extra_Evade_Chance;
        public int Extra_Hit_Point;
        public int Extra_Magic_Damage;
        public int Extra_Physical_Damage;
        public int Extra_Spell_Resistance;

        //! 当前已用吃鱼次数
        public int TodayEatFishCount;
        //! 上次重置吃鱼次数时间
        public DateTime LastFreashEatFishCountTime;

        /// <summary>
        /// 角色ID
        /// </summary>
        public int RoleId { get; set; }
        /// <summary>
        /// 英雄ID
        /// </summary>
        public int HeroId { get; set; }

        /// <summary>
        /// 英雄名称
        /// </summary>
        public string HeroName { get; set; }
        /// <summary>
        /// 英雄类型
        /// </summary>
        public int HeroType { get; set; }
        /// <summary>
        /// 英雄等级
        /// </summary>
        public int Level { get; set; }
        /// <summary>
        /// 图腾数据集合
        /// </summary>
        public List<HeroTotemData> HeroTotemDatas = new List<HeroTotemData>();
        /// <summary>
        /// 技能数据集合
        /// </summary>
        public List<HeroSkillData> HeroSkillDatas = new List<HeroSkillData>();
        /// <summary>
        /// 天赋
        /// </summary>
        public List<int> Talent = new List<int>();
    }
}
