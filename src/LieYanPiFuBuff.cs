/*
 * Burns every unit the nearby-target selector finds around the source, once at start and again on
 * each tick. The damage scales the source's physical or magic attack power by effectValues[0], and
 * effectValues[1] is passed to the selector.
 */
using System.Collections.Generic;
using UnityEngine;

public class LieYanPiFuBuff : Buff
{
    protected override void BuffProcess()
    {
        DamageAround();
    }

    protected override void BuffStart()
    {
        DamageAround();
    }

    protected virtual void DamageAround()
    {
        List<FightUnit> list = TargetsSelectorUtil.GetTargets(TargetSelectType.GetSelfNearByTargets, sourceUnit, effectValues[1], 0);
        foreach (FightUnit fightUnit in list)
        {
            int damage;
            if (sourceUnit.FightUnitAttackType == FightUnit.AttackType.Physical)
            {
                // damage is -1 or lower: 0.3 × 100 power gives -30, and a product that rounds to 0
                // still gives -1.
                damage = -Mathf.Max(1, Mathf.RoundToInt(effectValues[0] * sourceUnit.PhysicalAttackPower));
            }
            else
            {
                damage = -Mathf.Max(1, Mathf.RoundToInt(effectValues[0] * sourceUnit.MagicAttackPower));
            }
            DisplayUtil.showHp(damage, fightUnit, false, true, false);
            fightUnit.FrameIncrementHp -= damage;
        }
    }
}
