/*
 * Heals the target by a percentage of its MaxHP, applied once in BuffStart and again in each
 * BuffProcess call.
 */
using UnityEngine;
/// <summary>
/// 回复1（百分比）
/// </summary>
public class AddRecovery_P : Buff
{
    private int value;
    protected override void BuffProcess()
    {
        ShowEffect(processEffect);
        DisplayUtil.showHp(value, targetUnit);
        targetUnit.FrameIncrementHp += value;
    }

    protected override void BuffStart()
    {
        // Slot 18 is a percent, read against MaxHP only at start: 12 with MaxHP 850 gives 102 HP
        // per application.
        value = Mathf.RoundToInt(targetUnit.fightUnitAttribute.god_and_totem_buff[18] * targetUnit.MaxHP / 100f);
        DisplayUtil.showHp(value, targetUnit);
        //目标单位受到的HP增益
        targetUnit.FrameIncrementHp += value;
    }
}
