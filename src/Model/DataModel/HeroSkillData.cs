namespace Model.DataModel
{
    /// <summary>
    /// Element of HeroData.HeroSkillDatas; the skill slot travels in SkillIndex.
    /// </summary>
    public class HeroSkillData
    {
        /// <summary>
        /// 技能索引位置
        /// </summary>
        public int SkillIndex { get; set; }
        /// <summary>
        /// 技能等级
        /// </summary>
        public int Level { get; set; }
    }
}
