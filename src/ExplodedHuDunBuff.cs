/*
 * A shield that, when it ends, detaches its absorb handler and damages every unit from
 * GetAllTargets for the target.
 */
using System.Collections.Generic;
/// <summary>
/// 爆炸护盾BUff，结束后对周围造成伤害
/// </summary>
public class ExplodedHuDunBuff : HpHuDunBuff
{
    public ExplodedHuDunBuff()
        : base()
    {

    }

    protected override void BuffEnd()
    {
        ShowEffect(startEffect);
        targetUnit.OnHudunList.Remove(OnHudun);
        int hurt = 0;
        List<FightUnit> enemys = TargetsSelectorUtil.GetAllTargets(targetUnit);
        // Shield still holding hp uses effectValues[1]; a broken shield uses effectValues[2].
        if (hudunHp > 0)
        {
            hurt = (int)effectValues[1];
        }
        else
        {
            hurt = (int)effectValues[2];
        }
        foreach (FightUnit f in enemys)
        {
            FightRuleUtil.CheckHurtHudun(hurt, targetUnit, f, true, true, false);

        }
    }


}
