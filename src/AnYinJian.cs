/*
 * On the skill frame, fires one missile at the attacker's current target and one at every other
 * living enemy carrying a ZuZhouBuff, skipping duplicates. Missiles aimed at cursed units get
 * damageRate from effectValues[0]; the others keep the missile's default rate.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;
//技能Buff
public class AnYinJian : ActionSkill {

    public override void DoSkillFrame()
    {
        List<FightUnit> fightUnits = attacker.fightGroup.targetGroup.fightUnits;
        List<FightUnit> targetUnit = new List<FightUnit>();
        // The current target is included only while alive.
        if (FightRuleUtil.CheckFightUnitAlive(attacker.targetUnit))
        {
            targetUnit.Add(attacker.targetUnit);
        }

        foreach (FightUnit fightUnit in fightUnits)
        {
            if (FightRuleUtil.CheckFightUnitAlive(fightUnit))
            {
                if (fightUnit.GetComponent<ZuZhouBuff>() != null)
                {
                    // The Contains check prevents a second missile when the current target is
                    // itself cursed.
                    if (!targetUnit.Contains(fightUnit))
                    {
                        targetUnit.Add(fightUnit);
                    }
                }
            }
        }

        foreach (FightUnit targetUnit1 in targetUnit)
        {
            // With an empty startEffect no missile is created for any target, but base still
            // unsubscribes.
            if (!string.IsNullOrEmpty(attackActionData.startEffect))
            {
                GameObject go = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + attackActionData.startEffect);
                // The missile is placed under the missile bone, then moved to the attacker's
                // parent. Unity keeps world position when the parent changes, so the missile
                // starts at the bone but does not follow the attacker afterward.
                go.transform.parent = attacker.myTransform.FindChild(Define.MissileBone).gameObject.transform;
                go.transform.localPosition = new Vector3(0, 0, go.transform.eulerAngles.y > 0 ? 1 : -1);
                go.transform.parent = attacker.myTransform.parent;

                MoFaFeiDanMissileBase missile = go.AddComponent<MoFaFeiDanMissileBase>();
                missile.sourcesFightUnit = attacker;
                missile.targetFightUnit = targetUnit1;
                missile.endEffect = attackActionData.endEffect;
                missile.processEffect = attackActionData.processEffect;
                if (targetUnit1.GetComponent<ZuZhouBuff>() != null)
                {
                    missile.damageRate = float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
                }
                missile.isSkillEffect = true;
                missile.attackActionData = attackActionData;
            }
        }

        base.DoSkillFrame();
    }
}
