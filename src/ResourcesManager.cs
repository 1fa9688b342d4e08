/*
 * Loads battle configuration from CSV text assets into lookup tables keyed first by id and then by
 * level. Init reads the buff table and then the attack action table. ReadFromCsv turns a text
 * asset into rows of fields. Each reader walks a row's columns in a fixed order, using the shared
 * count cursor that Count advances. The class also instantiates prefabs for callers such as the
 * buff effect code.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class ResourcesManager : Singleton<ResourcesManager> 
{
	/// <summary>
	/// Column cursor shared by both readers: Count returns the current column and moves on, and
	/// each row resets it to 0.
	/// </summary>
	int count=0;
    /// <summary>
    /// Buff data by id, then level. The first row for an id and level wins, and later duplicates
    /// are skipped.
    /// </summary>
    public Dictionary<int, Dictionary<int, BuffData>> buffDatas = new Dictionary<int, Dictionary<int, BuffData>>();
    public Dictionary<int, Dictionary<int, AttackActionData>> attackActionDatas = new Dictionary<int, Dictionary<int, AttackActionData>>();

    public override void Init()
    {
        ReadBuffConfigs(ReadFromCsv("BuffData"), "BuffData");//读取Buff数据
        ReadAttackActionConfigs(ReadFromCsv("AttackActionData"), "AttackActionData");//读取技能动作数据
    }

    /// <summary>
    /// Loads Resources/Data/Battle_Data/&lt;name&gt; as text, splits it on carriage returns, skips
    /// the first line as a header and drops blank lines. Every other line is split on commas with
    /// no quote handling, so a field cannot hold a comma. int.Parse tolerates the leading newline
    /// each row keeps after a CRLF split.
    /// </summary>
    List<string[]> ReadFromCsv(string name)
    {
        TextAsset textAsset = Resources.Load("Data/Battle_Data/" + name, typeof(TextAsset)) as TextAsset;
        string[] lineArray = textAsset.text.Split('\r');//加\r,防止把普通的换行也分开
        List<string[]> DataList = new List<string[]>();
        int count = lineArray.Length;
        for (int i = 1; i < count; i++)
        {
            if (!lineArray[i].Trim().Equals(string.Empty))
            {
                DataList.Add(lineArray[i].Split(','));
            }
        }
        return DataList;
    }

    /// <summary>
    /// Builds one BuffData per row from columns in this order: id, level, name, typeName,
    /// description, buffType, disperse, buffTargetType, controlType, lastTime, effect values,
    /// interval, superpositionType and postionType. Columns 14 to 18 then hold the start, process,
    /// end, agent and direct effect names. Enum columns go through Enum.Parse, which accepts a
    /// member name or its number.
    /// </summary>
    void ReadBuffConfigs(List<string[]> Array, string csv)//处理读取的Buff数据
    {

        //数据转换成data对象
        System.Type type = System.Type.GetType(csv);//用到反射
        for (int i = 0; i < Array.Count; i++)
        {
            BuffData data = System.Activator.CreateInstance(type) as BuffData;
            data.id = int.Parse(Array[i][Count()]);
            data.level = int.Parse(Array[i][Count()]);
            data.name = Array[i][Count()];
            data.typeName = Array[i][Count()];
            data.description = Array[i][Count()];
            data.buffType = (BuffType)((int)System.Enum.Parse(typeof(BuffType), Array[i][Count()]));
            data.disperse = (DisperseType)((int)System.Enum.Parse(typeof(DisperseType), Array[i][Count()]));
            data.buffTargetType = (BuffTargetType)((int)System.Enum.Parse(typeof(BuffTargetType), Array[i][Count()]));
            data.controlType = (ControlType)((int)System.Enum.Parse(typeof(ControlType), Array[i][Count()]));
            data.lastTime = float.Parse(Array[i][Count()], CultureInfo.InvariantCulture);
            // Effect values are separated by |; for example, "10|2.5" gives [10, 2.5]. For a
            // debuff the first value is negated, giving [-10, 2.5].
            string[] effectArray = Array[i][Count()].Split(System.Convert.ToChar("|"));
            data.effectValues =new float[effectArray.Length];
            for (int j = 0; j < effectArray.Length; j++)
            {
                data.effectValues[j] = float.Parse(effectArray[j], CultureInfo.InvariantCulture);
            }
            if (data.buffType == BuffType.BuffType_DeBuff)
            {
                data.effectValues[0] *= -1;
            }
            data.interval = float.Parse(Array[i][Count()], CultureInfo.InvariantCulture);
            data.superpositionType = (SuperpositionType)((int)System.Enum.Parse(typeof(SuperpositionType), Array[i][Count()]));
            data.postionType = (PostionType)((int)System.Enum.Parse(typeof(PostionType), Array[i][Count()]));

            // These effect columns read count before calling Count, so an empty cell becomes null.
            // The last column is not advanced because the row ends there.
            data.startEffect = string.IsNullOrEmpty(Array[i][count]) ? null : Array[i][count];
            Count();

            data.processEffect = string.IsNullOrEmpty(Array[i][count]) ? null : Array[i][count];
            Count();

            data.endEffect = string.IsNullOrEmpty(Array[i][count]) ? null : Array[i][count];
            Count();

            data.agentEffect = string.IsNullOrEmpty(Array[i][count]) ? null : Array[i][count];
            Count();

            data.directEffect = string.IsNullOrEmpty(Array[i][count]) ? null : Array[i][count];

            if (buffDatas.ContainsKey(data.id))
            {
                if (!buffDatas[data.id].ContainsKey(data.level))
                {
                    buffDatas[data.id].Add(data.level, data); 
                }
            }
            else
            {
                Dictionary<int, BuffData> temp = new Dictionary<int, BuffData>();
                temp[data.level] = data;
                buffDatas.Add(data.id, temp);
            }


            // Resetting the cursor makes the next row start at column 0.
            count = 0;
        }
    }

	/// <summary>
	/// Post-increment: returns the column to read and leaves count pointing at the next one.
	/// </summary>
	public int Count()
	{
		return count++;
	}

    /// <summary>
    /// Builds one AttackActionData per row from columns in this order: id, level, typeName, detail,
    /// actionName, skillType, lastTime, process delays, buff ids, targetSelectType, targetCount,
    /// effect values, range and attachType. Columns 14 to 18 then hold the start, process, end,
    /// target and user effect names.
    /// </summary>
    void ReadAttackActionConfigs(List<string[]> Array, string csv)//处理读取的技能动作数据
    {
        //数据转换成data对象
        System.Type type = System.Type.GetType(csv);//用到反射
        for (int i = 0; i < Array.Count; i++)
        {
            AttackActionData data = System.Activator.CreateInstance(type) as AttackActionData;

            data.id = int.Parse(Array[i][Count()]);
            data.level = int.Parse(Array[i][Count()]);
            data.typeName = Array[i][Count()];
            data.detail = Array[i][Count()];
            data.actionName = Array[i][Count()];
            data.skillType = (SkillType)((int)System.Enum.Parse(typeof(SkillType), Array[i][Count()]));
            data.lastTime = float.Parse(Array[i][Count()], CultureInfo.InvariantCulture);

            // Empty pieces of a | list stay 0; for example, "0.2||0.5" gives [0.2, 0, 0.5].
            string[] tempStringArray = Array[i][Count()].Split(System.Convert.ToChar("|"));
            data.processTimeDelay =new float[tempStringArray.Length];
            for (int j = 0; j < tempStringArray.Length; j++)
            {
                if (!string.IsNullOrEmpty(tempStringArray[j]))
                {
                    data.processTimeDelay[j] = float.Parse(tempStringArray[j], CultureInfo.InvariantCulture);
                }
            }

            tempStringArray = Array[i][Count()].Split(System.Convert.ToChar("|"));
            // An empty buff id cell splits into one empty piece and yields [0], which
            // AddNoClearAllBuffs treats as no buff.
            data.buffIds = new int[tempStringArray.Length];
            for (int j = 0; j < tempStringArray.Length; j++)
            {
                if (!string.IsNullOrEmpty(tempStringArray[j]))
                {
                    data.buffIds[j] = int.Parse(tempStringArray[j]);
                }
            }

            data.targetSelectType = (TargetSelectType)((int)System.Enum.Parse(typeof(TargetSelectType), Array[i][Count()]));
            data.targetCount = int.Parse(Array[i][Count()]);

            string[] effectArray = Array[i][Count()].Split(System.Convert.ToChar("|"));
            // Attack effect values stay strings, unlike the buff table, which parses them to
            // floats.
            data.effectValues = effectArray;

            data.range = float.Parse(Array[i][Count()], CultureInfo.InvariantCulture);
            data.attachType = (AttachType)((int)System.Enum.Parse(typeof(AttachType), Array[i][Count()]));
            // These effect names are kept as read, so an empty cell stays an empty string rather
            // than null.
            data.startEffect = Array[i][Count()];
            data.processEffect = Array[i][Count()];
            data.endEffect = Array[i][Count()];
            data.targetEffect = Array[i][Count()];
            data.userEffect = Array[i][Count()];

            if (attackActionDatas.ContainsKey(data.id))
            {
                if (!attackActionDatas[data.id].ContainsKey(data.level))
                {
                    attackActionDatas[data.id].Add(data.level, data);
                }
            }
            else
            {
                Dictionary<int, AttackActionData> temp = new Dictionary<int, AttackActionData>();
                temp[data.level] = data;
                attackActionDatas.Add(data.id, temp);
            }

            count = 0;
        }
    }
	/// <summary>
	/// Instantiates the prefab loaded from Resources at path and returns the copy.
	/// </summary>
	public GameObject CreatePrefab(string path)
	{
		GameObject effect=GameObject.Instantiate(Util.LoadPrefabFromResources(path));
		return effect;
	}




}
