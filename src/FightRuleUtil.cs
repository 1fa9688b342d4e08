/*
 * Resolves an attack between two units. It rolls hit, dodge and critical, applies the defence
 * formula and rate multipliers, then passes the number through CheckHurt (damage-taken handlers
 * and thorns) and CheckHurtHudun (shields, display and bookkeeping). Results are never applied to
 * HP directly here: damage is subtracted from and heals added to the target's FrameIncrementHp.
 * Units react through the delegates and handler lists on FightUnit that these methods invoke.
 */
using UnityEngine;

/// <summary>
/// 封装战斗产生的规则计算方法，所有战斗产生的逻辑计算都必须调这个类的方法或其他工具类
/// 使用时 FightRuleUtil.XXXX(laod)
/// </summary>
public class FightRuleUtil
{
	#region 命中规则

	private static bool IsHit(FightUnit attacker,FightUnit target)
	{
		// Hit, Dodge and Critical are percentages compared with a uniform roll from 0 to 100. For
		// example, a Hit of 85 lands when the roll falls below 85.
		return attacker.Hit  > Random.Range(0f,100.0f);
	}

	private static bool IsMiss(FightUnit attacker,FightUnit target)
	{
		return target.Dodge > Random.Range(0f,100.0f);
	}

	private static bool IsCritical(FightUnit attacker,FightUnit target)
	{
		return attacker.Critical  > Random.Range(0f,100.0f);
	}

    //计算护盾
    public static int CaculateHudun(int hurtNum, FightUnit target)
    {//计算护盾
        // Each shield handler takes the remaining damage and returns what passes through, chained
        // from the last entry to the first. Walking backwards keeps indexes valid if a handler
        // removes its own entry. Example: 500 damage through a handler that absorbs 300 leaves
        // 200.
        for (int i = target.OnHudunList.Count - 1; i >= 0; i--)
        {
            if (target.OnHudunList[i] != null)
                hurtNum = target.OnHudunList[i](hurtNum);
        }
        return hurtNum;
    }
    public static int CaculateBeHurt(int hurtNum, FightUnit attacker, FightUnit target)
    {
        for (int i = target.OnBeHurtList.Count - 1; i >= 0; i--)
        {
            if (target.OnBeHurtList[i] != null)
                hurtNum = target.OnBeHurtList[i](hurtNum,attacker);
        }
        return hurtNum;
    }
    #endregion

    #region 伤害计算

    public static void SkillAttackDamage(FightUnit attacker, FightUnit target)
    {
        // A skill skips the critical roll and the thorns reaction but otherwise follows the
        // normal-attack rules.
        NormalAttackDamage(attacker, target, true);
    }

    public static void NormalAttackDamage(FightUnit attacker, FightUnit target, bool isSkill = false)
    {
        if (target == null || attacker == null || target.IsDead() || attacker.IsDead() || target.isCannotBeAttacked)
        {
            return;
        }

        // The hit roll comes before the dodge roll. Both show a miss, but only a dodge fires
        // OnDodge.
        if (!IsHit(attacker, target))
        {
            DisplayUtil.showMiss(target);
            return;
        }

		if (IsMiss (attacker, target) ) {
            DisplayUtil.showMiss(target);

			if (target.OnDodge != null) {
                target.OnDodge();
			}
			return;
		}

		// Invincibility is checked after the rolls, so an invincible target can still show a miss.
		// Otherwise it shows 0 and takes nothing.
		if (target.isInvincible) 
		{
                DisplayUtil.showHp(0, target);
			return;
		}

        float critrate = 1f;
        bool is_crit = false;
        // A critical needs a normal attack, a successful roll and a target that can be critted. It
        // doubles the damage and fires both units' critical hooks before any damage is computed.
        if (!isSkill && IsCritical(attacker, target) && target.IsCanBeCritical)
        {
            is_crit = true;
            DisplayUtil.showTest("BaoJi DamageX2", target.transform);
            critrate = 2f;
			if (attacker.OnNormalAttackCritil != null) {
                attacker.OnNormalAttackCritil(target);
			}
            if (target.OnBeCritil != null)
            {
                target.OnBeCritil();
            }
        }
        if (target.CanShowHurtAnimation())
        {
            target.hurt();
        }
        if (attacker.OnBeforeNoramlAttackCaculate != null)
        {
            attacker.OnBeforeNoramlAttackCaculate();
        }
        var isPhysicalAttack = attacker.FightUnitAttackType == AttackType.AttackType_PhysicalAttack;

        // Example: physical power 1000 against defence 500 gives 750. A rate of 1.2 makes that
        // 900, doubled to 1800 on a critical, then scaled by the target's HurtRate and rounded.
        int nRet = isPhysicalAttack ? CaculatePhysicalHurt(attacker.PhysicalAttackPower, target.PhysicalDefence) : CaculateMagicHurt(attacker.MagicAttackPower, target.MagicDefence);
        float attck_number = nRet * (isPhysicalAttack ? attacker.PhysicalDamageRate : attacker.MagicDamageRate);
        attck_number *= critrate;
        attck_number *= target.HurtRate;

        nRet = Mathf.RoundToInt(attck_number);
        if (attacker.OnNoramlAttackHit != null)
        {
            attacker.OnNoramlAttackHit(nRet, isSkill);
        }
        CheckHurt(nRet, attacker, target, isSkill, isPhysicalAttack,is_crit);
    }
    //伤害结算，包括护盾，反伤之类的
    public static void CheckHurt(int hurtNum,FightUnit attacker, FightUnit target, bool isSkill = false, bool isPhysicalAttack = true,bool is_crit = false)
    {
        // Handlers and thorns run only on positive damage. Thorns sees the amount after the
        // damage-taken handlers but before shields.
        if (hurtNum > 0)
        {
            hurtNum = CaculateBeHurt(hurtNum, attacker, target);
            //计算反弹，只有大于 0 的时候才正常计算
        }
        if (hurtNum > 0 && !isSkill && target.OnBeThorns != null)
        {
            target.OnBeThorns(hurtNum, attacker);
        }
        CheckHurtHudun(hurtNum, attacker, target, isSkill, isPhysicalAttack,is_crit);
    }
    public static void CheckHurtHudun(int hurtNum, FightUnit attacker, FightUnit target, bool isSkill = false, bool isPhysicalAttack = true, bool is_crit = false)
    {
        if (hurtNum > 0)
        {
            hurtNum = CaculateHudun(hurtNum, target);
        }

        // A zero result, such as a fully absorbed hit, only shows 0.
        if (hurtNum == 0)
        {
            DisplayUtil.showHp(hurtNum, target, false, !isPhysicalAttack, is_crit);
            return;
        }

        // A negative result is shown as a heal of its absolute value and added to
        // FrameIncrementHp. A positive one plays the hurt effect, is subtracted, and is reported
        // to OnAttackDamageHurt and OnBeHurt.
        DisplayUtil.showHp(Mathf.Abs(hurtNum), target, hurtNum < 0, !isPhysicalAttack, is_crit);
        if (hurtNum > 0)
            target.ShowHurtEffct();
        else
            target.FrameIncrementHp -= hurtNum;

        var plusBlood = hurtNum;
        if (plusBlood >= 0)
        {
            target.FrameIncrementHp -= hurtNum;
            if (attacker.OnAttackDamageHurt != null)
            {
                attacker.OnAttackDamageHurt(hurtNum);
            }
            if (target.OnBeHurt != null)
            {
                target.OnBeHurt(hurtNum);
            }
        }
    }
    #endregion

    #region 治疗

    public static void CureCaculate(FightUnit attacker, FightUnit target, bool isSkill = false)
    {
        // Example: magic power 400 times rate 1.5 heals 600. Defence, shields and damage-taken
        // handlers are not applied.
        int hp = Mathf.RoundToInt(attacker.MagicAttackPower * attacker.MagicDamageRate);

        CureCaculate(hp, target, true);
    }
    public static void CureCaculate(int cureHp, FightUnit target, bool isSkill = false)
    {
        DisplayUtil.showHp(cureHp, target, true);

        // Heals reach OnBeHurt as a negative amount, so that one callback sees both damage and
        // healing.
        target.FrameIncrementHp += cureHp;

        if (target.OnBeHurt != null)
        {
            target.OnBeHurt(-cureHp);
        }
    }

    #endregion


    #region 一些特殊攻击

    /// <summary>
    /// 物理攻击伤害公式
    /// </summary>
    public static int CaculatePhysicalHurt(float physicalHurt, float physicalDefence)
    {
        // The damage kept is 1500/(1500+defence), so defence 1500 halves the damage and 4500
        // quarters it. The cast truncates toward zero.
        return (int)(physicalHurt * (1 - physicalDefence / (1500 + physicalDefence)));
    }

    /// <summary>
    /// 魔法攻击伤害公式
    /// </summary>
    public static int CaculateMagicHurt(float magicHurt, float magicDefence)
    {
        return (int)(magicHurt * (1 - magicDefence / (1500 + magicDefence)));
    }

    /// <summary>
    /// BUFF 结算
    /// </summary>       
    public static void BuffAttackDamage(Buff buff, int hurt)
    {
        // For buffs, a positive hurt heals and zero or negative damages, which is the reverse sign
        // of CheckHurtHudun.
        if (buff.targetUnit == null || buff.targetUnit.IsDead())
        {
            return;
        }


        if (buff.targetUnit.isInvincible)
        {
            return;
        }

        FightUnit target = buff.targetUnit;

        int plusBlood = 0;
        if (hurt > 0)
        {
            plusBlood = hurt;
            plusBlood = Mathf.Max(0, plusBlood);
            DisplayUtil.showHp(plusBlood, target, true);
            target.FrameIncrementHp += plusBlood;
        }
        else
        {
            plusBlood = Mathf.Abs(hurt);
            plusBlood = Mathf.Max(0, plusBlood);
            // Buff damage runs shields before the damage-taken handlers and skips thorns and
            // OnBeHurt. For example, -200 enters the shields as 200.
            plusBlood = CaculateHudun(plusBlood, target);

            if (plusBlood > 0)
            {
                plusBlood = CaculateBeHurt(plusBlood, buff.sourceUnit, target);
            }
            DisplayUtil.showHp(plusBlood, target);
            target.FrameIncrementHp -= plusBlood;
        }

    }

    #endregion

    #region 辅助方法

    public static FightUnit GetFightTarget(FightUnit self, FightGroup targetGroup)
    {
        // Picks the attackable unit with the smallest distance minus half its width, skipping
        // self, or returns null if there is none. Example: a unit 300 away and 100 wide scores
        // 250, beating one 280 away and 20 wide at 270.
        FightUnit minDisTarget = null;
        for (int i = 0; i < targetGroup.fightUnits.Count; i++)
        {
            if (targetGroup.fightUnits[i] == self) continue;
            if (minDisTarget == null && !targetGroup.fightUnits[i].isCannotBeAttacked)//初始化
            {
                minDisTarget = targetGroup.fightUnits[i];
            }
            else
            {
                // An unattackable unit can reach here while minDisTarget is still null. The
                // leading isCannotBeAttacked test then short-circuits before Distance touches
                // null. Ties keep the earlier unit.
                if ((!targetGroup.fightUnits[i].isCannotBeAttacked) && (Distance(self, targetGroup.fightUnits[i]) - targetGroup.fightUnits[i].fightUnitAttribute.width / 2) < ((Distance(self, minDisTarget) - minDisTarget.fightUnitAttribute.width / 2))) 
                {
                    //min
                    minDisTarget = targetGroup.fightUnits[i];
                }
            }
        }
        return minDisTarget;
    }

    public static float Distance(FightUnit from, FightUnit to)
    {
		float width = 1f;
        return Util.Distance(from.transform.localPosition, to.transform.localPosition) * width;
    }

    public static bool CheckFightUnitAlive(FightUnit fightUnit)
    {
        return CheckFightUnitHasHp(fightUnit) && !fightUnit.isCannotBeAttacked && !fightUnit.isInvincible;
    }

    public static bool CheckFightUnitHasHp(FightUnit fightUnit)
    {
        return fightUnit != null && !fightUnit.IsDead();
    }
    #endregion
}
