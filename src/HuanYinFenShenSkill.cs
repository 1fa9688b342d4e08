/*
 * Summons a clone at each skill frame. It spawns unit effectValues[0] at the attacker's level on
 * the attacker's side, offset in x. It then treats the last unit of the attacker's group as the
 * new clone: it buffs it, scales its HP, tints it, and passes it to
 * BuffManager.AddOtherNoClearBuffs.
 */
using CsvParserBase;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

public class HuanYinFenShenSkill : ActionSkill
{
    private int indexPos;

    /// <summary>
    /// The x offsets cycle through nine slots. indexPos wraps to 0 after the ninth, so a tenth
    /// clone reuses -80.
    /// </summary>
    float[] dxs = new float[] { -80, -60, -40, -20, 0, 20, 40, 60, 80 };

    public override void DoSkillFrame()
    {
        
        var tempPos = attacker.myTransform.localPosition;
        float dy = tempPos.y;
        var pos = new Vector3(attacker.myTransform.localPosition.x + dxs[indexPos++],dy, attacker.myTransform.localPosition.z);
		Singleton<FightManager>.GetInstance().AddMonsterAndBoss(int.Parse(attackActionData.effectValues[0]), attacker.fightUnitAttribute.level,
			attacker.fightGroup.group == FightGroup.GroupType.Enemy,pos, 1f, 1f, false,1);

        // Takes the last entry of the group's unit list as the unit just spawned.
        FightUnit FightUnit = attacker.fightGroup.fightUnits[attacker.fightGroup.fightUnits.Count - 1];
        var list = new List<FightUnit>();
        list.Add(FightUnit);
        AddBuffs(list);
        // For example, 0.5 on a 2000 max HP clone gives 1000; the int cast truncates any fraction.
        FightUnit.currentHp = (int)(FightUnit.MaxHP * float.Parse(attackActionData.effectValues[1], CultureInfo.InvariantCulture));
        FightUnit.skeletonAnimation.skeleton.r = 254/255f;
        FightUnit.skeletonAnimation.skeleton.g = 28/255f;
        FightUnit.skeletonAnimation.skeleton.b = 70/255f;
        Singleton<BuffManager>.GetInstance().AddOtherNoClearBuffs(FightUnit);

        if (indexPos == dxs.Length)
        {
            indexPos = 0;
        }
        base.DoSkillFrame();
    }
}
