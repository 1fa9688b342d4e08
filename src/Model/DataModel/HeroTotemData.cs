namespace Model.DataModel
{
    /// <summary>
    /// Element of HeroData.HeroTotemDatas; AdditionalProperties stays an unparsed string.
    /// </summary>
    public class HeroTotemData
    {
        /// <summary>
        /// 图腾所在英雄下标
        /// </summary>
        public int ToteIndex { get; set; }


        /// <summary>
        /// 图腾类型
        /// </summary>
        public int TotemType { get; set; }

        /// <summary>
        /// 额外属性
        /// </summary>
        public string AdditionalProperties { get; set; }

    }
}
