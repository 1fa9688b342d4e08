/*
 * Adds a fraction taken from the source unit's slot 13 to the target's hurtRateBuff at start, then
 * subtracts the same stored value at end.
 */
using UnityEngine;
/// <summary>
/// 受到伤害减少2%,不可重出；
/// </summary>
public class ReduceHurt_P : Buff {
    private float value;
    //增益开始
    protected override void BuffStart() {
        value = sourceUnit.fightUnitAttribute.god_and_totem_buff[13] / 100f;
        //值为负，减少受到的伤害
        targetUnit.hurtRateBuff += value;
    }
    //增益结束
    protected override void BuffEnd() {
        targetUnit.hurtRateBuff -= value;
    }
}
