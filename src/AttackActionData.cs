//技能Buff数据
public class AttackActionData
{
    public int id;
    /// <summary>
    /// Used as the second index into buffDatas when skills look up buff data.
    /// </summary>
    public int level;
    public string typeName;
    public string detail;
    public string actionName;
    public SkillType skillType;
    public float lastTime;//工作等待间隔
    public float[] processTimeDelay;//第一次进入impact的时间
    /// <summary>
    /// BuWenDingHuaHeWuSkill picks one entry at random and treats 0 as no buff.
    /// </summary>
    public int[] buffIds;
    public TargetSelectType targetSelectType;
    public int targetCount;
    public BallisticType ballisticType;
    /// <summary>
    /// Each skill parses these strings itself; most read index 0 as a damage rate bonus, and
    /// BingShuangLingYuSkill reads index 2 as an integer call count.
    /// </summary>
    public string[] effectValues;
    public float range;
    public string startEffect;
    public string processEffect;
    public string endEffect;
    public string targetEffect;
    public string userEffect;
    public AttachType attachType;
}
