/*
 * Summons units. StartAttack counts the attacker's living summoned children and falls back to the
 * plain attack once that count reaches the action's target count. Each skill frame runs Call,
 * which spawns a random creature id from the effect values next to the attacker at the next offset
 * in dxs. Call then marks the creature as summoned and links it to the attacker as child and
 * parent. Beast, Undead and Element creatures get rate multipliers from the attacker's
 * god-and-totem buffs.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class ZhaoHuan : ActionSkill
{
    /// <summary>
    /// Index into dxs for the next spawn. It advances on every Call and wraps to 0 after the sixth,
    /// so the offsets cycle -30, -20, -10, 10, 20, 30.
    /// </summary>
    public int indexPos;
    public int totalCount;
    public List<FightUnit> fightUnits;
    public float[] dxs = new float[] { -30, -20, -10, 10, 20, 30 };
    public override void StartAttack()
    {
        // When the attacker has no child list, an empty one is used only for counting and is not
        // stored on the attacker; Call creates and stores the list later.
        fightUnits = attacker.chidlFightUnits;
        if (fightUnits == null)
        {
            fightUnits = new List<FightUnit>();
        }
        totalCount = attackActionData.targetCount;
        int liveCount = 0;
        foreach (FightUnit one in fightUnits)
        {
            if (one != null && !one.IsDead())
            {
                liveCount++;
            }
        }
        // Null or dead children don't count. For example, with a target count of 3 and two of
        // three summons dead, the skill plays again.
        if (liveCount >= totalCount)
        {//满了
            attacker.StartAttackAction();
        }
        else
        {
            base.StartAttack();
        }
    }
    public override void DoEffectFrame()
    {
        ShowTargetSkillStartEffect(attacker, attacker.attackEffectGameObject.transform);
        base.DoEffectFrame();
    }
    public override void DoSkillFrame()
    {
        Call();
        base.DoSkillFrame();
    }

    protected void Call()
    {
        float y = attacker.myTransform.localPosition.y;
        Vector3 temp = new Vector3(attacker.myTransform.localPosition.x + dxs[indexPos++], y, attacker.myTransform.localPosition.z);

        // Each effect value is a creature id, and one is chosen uniformly because the integer
        // Random.Range excludes its upper bound.
        int effectValue = int.Parse(attackActionData.effectValues[UnityEngine.Random.Range(0, attackActionData.effectValues.Length)]);
        int level = attackActionData.level;

        float gelvRate = 1f;
        float tempHpRate = 1.0f;
        bool useSoul = false;
        int placeSkillLevel = 1;

        // Only the first matching tag applies, checked in the order Beast, Undead, Element. A buff
        // of 25 under the checked key makes both rates 1.25; without the key both stay 1. Tagged
        // creatures take their level from the attacker's third skill entry, or 0 if there are
        // fewer than three entries.
        if (Base_Data.creature[effectValue].has_tag(Define.Tag_type.Beast))
        {
            if (attacker.fightUnitAttribute.god_and_totem_buff.ContainsKey(20))
            {
                tempHpRate = 1 + attacker.fightUnitAttribute.god_and_totem_buff[20] / 100f;
                gelvRate = tempHpRate;
            }
            useSoul = true;

            if (attacker.fightUnitAttribute.skill_level_list.Count >= 3)
            {
                placeSkillLevel = attacker.fightUnitAttribute.skill_level_list[2];
            }
            else {
                placeSkillLevel = 0;
            }
        }
        else if (Base_Data.creature[effectValue].has_tag(Define.Tag_type.Undead))
        {
            if (attacker.fightUnitAttribute.god_and_totem_buff.ContainsKey(21))
            {
                tempHpRate = 1 + attacker.fightUnitAttribute.god_and_totem_buff[21] / 100f;
                gelvRate = tempHpRate;
            }
            useSoul = true;
            if (attacker.fightUnitAttribute.skill_level_list.Count >= 3)
            {
                placeSkillLevel = attacker.fightUnitAttribute.skill_level_list[2];
            }
            else {
                placeSkillLevel = 0;
            }
        }
        else if (Base_Data.creature[effectValue].has_tag(Define.Tag_type.Element))
        {
            if (attacker.fightUnitAttribute.god_and_totem_buff.ContainsKey(22))
            {
                tempHpRate = 1 + attacker.fightUnitAttribute.god_and_totem_buff[22] / 100f;
                gelvRate = tempHpRate;
            }
            useSoul = true;
            if (attacker.fightUnitAttribute.skill_level_list.Count >= 3)
            {
                placeSkillLevel = attacker.fightUnitAttribute.skill_level_list[2];
            }
            else {
                placeSkillLevel = 0;
            }
        }

        Singleton<FightManager>.GetInstance().AddMonsterAndBoss(effectValue, level,
            attacker.fightGroup.group == FightGroup.GroupType.Enemy, temp, gelvRate, tempHpRate,useSoul, placeSkillLevel);
        // The new unit is taken as the last entry in the attacker's group list.
        FightUnit fightUnit = attacker.fightGroup.fightUnits[attacker.fightGroup.fightUnits.Count - 1];
        fightUnit.InitPassiveSkill();
        fightUnit.fightUnitAttribute.armyType = ArmyType.Call;

        if (attacker.chidlFightUnits == null)
        {
            attacker.chidlFightUnits = new List<FightUnit>();
        }
        attacker.chidlFightUnits.Add(fightUnit);
        fightUnit.fartherFightUnit = attacker;

        Singleton<BuffManager>.GetInstance().AddOtherNoClearBuffs(fightUnit);

        if (indexPos == dxs.Length)
            indexPos = 0;
    }
}
