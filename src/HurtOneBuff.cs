/*
 * Registers a handler in the target's OnBeHurtList that returns effectValues[0] for every hit,
 * whatever the hit's size.
 */
using System.Collections.Generic;

public class HurtOneBuff : Buff
{
    public HurtOneBuff()
    {

    }
    protected override void BuffStart()
    {
        //受到伤害变更为固定值
        targetUnit.OnBeHurtList.Add(OnHurtOne);
    }

    protected override void BuffEnd()
    {
        targetUnit.OnBeHurtList.Remove(OnHurtOne);
    }

    int OnHurtOne(params object[] objs)
    {
        return (int)effectValues[0];
    }
}
