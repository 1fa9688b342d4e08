/*
 * A shield that absorbs incoming damage through a handler in the target's OnHudunList until its hp
 * runs out, then calls doHurt.
 */
using System.Collections.Generic;

/// <summary>
/// 血量护盾
/// </summary>
public class HpHuDunBuff : Buff
{
    public int hudunHp;
    public HpHuDunBuff()
    {

    }

    protected override void BuffStart()
    {
        SelfReset();
        targetUnit.OnHudunList.Add(OnHudun);
    }

    public override void SelfReset()
    {
        float num = (sourceUnit.MagicDamageRate * effectValues[0]);
        // Source max hp times its magic damage rate times effectValues[0]: 1000 hp, rate 1.2 and
        // 0.5 give 600.
        hudunHp = (int)(num * sourceUnit.fightUnitAttribute.hpMax);
    }

    protected override void BuffEnd()
    {
        targetUnit.OnHudunList.Remove(OnHudun);
    }

    protected int OnHudun(params object[] objs)
    {
        int hurt = (int)objs[0];
        if (hurt == 0)
        {
            return hurt;
        }
        hudunHp -= hurt;
        // Overflow passes through: a 600 shield and a 700 hit leave -100, so doHurt runs and 100
        // is returned.
        if (hudunHp <= 0)
        {
            doHurt();
            return -hudunHp;
        }
        return 0;
    }

    /// <summary>
    /// 更槽护盾表现不同，可以复写该方法，普通护盾是清除BUff处理
    /// </summary>
    public virtual void doHurt()
    {
        ClearBuff();
    }
}
