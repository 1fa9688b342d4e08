/*
 * Does nothing while active; on ending it shows its start effect and makes each unit from
 * GetAllTargets die through its own group's DoDead.
 */
using System.Collections.Generic;
/// <summary>
/// 死亡特效
/// </summary>
public class DestroyAllTargetsBuff : Buff
{
    public DestroyAllTargetsBuff()
    {

    }

    protected override void BuffStart()
    {
        
    }

    protected override void BuffEnd()
    {
        ShowEffect(startEffect);
        List<FightUnit> enemys = TargetsSelectorUtil.GetAllTargets(targetUnit);
        foreach (FightUnit f in enemys)
        {
            f.fightGroup.DoDead(f);

        }
    }
}
