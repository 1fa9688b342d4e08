/*
 * Heals the target by a fixed amount, showing the number and adding it to FrameIncrementHp once in
 * BuffStart and again in each BuffProcess call.
 */
using UnityEngine;

/// <summary>
///回复2（固定值）
/// </summary>
public class AddRecovery_F : Buff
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
        // Computed once here from slot 19; BuffProcess reuses this value.
        value = Mathf.RoundToInt(targetUnit.fightUnitAttribute.god_and_totem_buff[19]);
        DisplayUtil.showHp(value, targetUnit);
        targetUnit.FrameIncrementHp += value;
    }
}
