/*
 * While active, it listens to the target's OnBeThorns event and deals a fixed amount from the
 * source unit's slot 12 back to melee attackers through FightRuleUtil.CheckHurtHudun.
 */
using UnityEngine;

/// <summary>
/// 反弹50（固定值）
/// </summary>
public class ReturnDamage_F : Buff {
    private int value;
    //增益开始
    protected override void BuffStart() {
        value = Mathf.RoundToInt(sourceUnit.fightUnitAttribute.god_and_totem_buff[12]);
        //目标单位受到伤害的事件
        targetUnit.OnBeThorns += OnThorns;
    }
    protected override void BuffEnd() {
        targetUnit.OnBeThorns -= OnThorns;
    }

    void OnThorns(params object[] objs) {
        // The attacker is read from the second event argument.
        FightUnit attacker = (FightUnit)objs[1];
        //近战反弹
        if (attacker.fightUnitAttribute.attackRangeType == FightUnitAttackRangeType.MELEE_ATTACK) {
            FightRuleUtil.CheckHurtHudun(value, targetUnit, attacker);
        }
    }
}
