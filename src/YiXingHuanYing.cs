/*
 * Moves the attacker's debuffs onto its targets. StartAttack collects the data of every debuff on
 * the attacker and falls back to the plain attack when there are none. The skill frame applies
 * each collected debuff to each selected live target and then clears the attacker's debuffs.
 * EndAttack empties the list so the next use starts fresh.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class YiXingHuanYing : ActionSkill
{
    /// <summary>
    /// Filled by StartAttack, read by CopyBuffs and cleared in EndAttack. Without that clearing,
    /// debuffs collected in an earlier use would be applied again.
    /// </summary>
    private List<BuffData> tranformBuffDatas = new List<BuffData>();

    public override void StartAttack()
    {
        foreach (Buff one in attacker.buffList)
        {
            if (one.buffData.buffType == BuffType.BuffType_DeBuff)
            {
                tranformBuffDatas.Add(one.buffData);
            }
        }
        if (tranformBuffDatas.Count <= 0)
        {
            attacker.StartAttackAction();
        }
        else
        {
            base.StartAttack();
        }
    }
    public override void EndAttack()
    {
        tranformBuffDatas.Clear();
        base.EndAttack();
    }
    public override void DoEffectFrame()
    {
        ShowTargetSkillStartEffect(attacker, attacker.attackEffectGameObject.transform);
        base.DoEffectFrame();
    }
    public override void DoSkillFrame()
    {
        // Copying runs before the attacker's debuffs are cleared.
        CopyBuffs();
        attacker.ClearDebuffs();
        base.DoSkillFrame();
    }

    protected void CopyBuffs()
    {
        List<FightUnit> targetUnits = TargetsSelectorUtil.GetTargets(
                attackActionData.targetSelectType, attacker,
                attackActionData.range, attackActionData.targetCount);

        foreach (FightUnit target in targetUnits)
        {
            for (int i = 0; i < tranformBuffDatas.Count; i++)
            {
                // Entries with id 0 are skipped. A target that dies partway through the loop gets
                // no further debuffs.
                if (FightRuleUtil.CheckFightUnitAlive(target) && tranformBuffDatas[i].id != 0)
                {
                    BuffData buffData = tranformBuffDatas[i];
                    Util.AddBuffEffects(attackActionData.targetEffect, target.myTransform);
                    Singleton<BuffManager>.GetInstance().AddNewBuff(target, attacker, buffData);
                }
            }
        }
    }
}
