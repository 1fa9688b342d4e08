public class FuMoBuff : Buff
{
    public FuMoBuff()
    {

    }
    protected override void BuffStart()
    {
        targetUnit.OnNoramlAttackHit += OnAttackMagicHurt;//普通攻击后触发
    }

    protected override void BuffEnd()
    {
        targetUnit.OnNoramlAttackHit -= OnAttackMagicHurt;
    }

    /// <summary>
    /// objs[1] is the dodge flag. Each hit that lands deals magic damage of effectValues[0] times
    /// physical attack and uses up one of the effectValues[1] charges; the buff clears at zero.
    /// </summary>
    void OnAttackMagicHurt(params object[] objs)
    {
        //释放魔抗杀伤
        bool isDodge = (bool)objs[1];
        if (!isDodge)
        {
            int hurt = FightRuleUtil.CaculateMagicHurt(effectValues[0] * targetUnit.PhysicalAttackPower, targetUnit.targetUnit.MagicDefence);
            FightRuleUtil.CheckHurtHudun(hurt, targetUnit, targetUnit.targetUnit, false, false, false);
            effectValues[1]--;
            if ((int)effectValues[1] == 0)
                ClearBuff();
        }
    }
}
