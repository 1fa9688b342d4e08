/*
 * Three buffs that attach handlers to events of the target unit in BuffStart and remove them in
 * BuffEnd. Each reads its strength from the source unit's god_and_totem_buff table. The first
 * returns a percentage of the amount to melee attackers; the other two heal a flat or percentage
 * amount on each normal attack hit.
 */
using UnityEngine;

public class ReturnDamage_P : Buff{
    float value;
    public ReturnDamage_P(){}
    protected override void BuffStart()
    {       
        value = sourceUnit.fightUnitAttribute.god_and_totem_buff[11];
        targetUnit.OnBeThorns += OnThorns;
    }
    protected override void BuffEnd()
    {
        targetUnit.OnBeThorns -= OnThorns;
    }
    void OnThorns(params object[] objs)
    {
        // Takes value percent of the int in objs[0], with a minimum of 1, e.g. 150 at a value of
        // 20 gives 30; only a melee unit in objs[1] is hurt.
        int damage = Mathf.RoundToInt((int)objs[0]*value/100 );
        if (damage<=0) damage = 1;
        FightUnit other = (FightUnit)objs[1];
        if(other.fightUnitAttribute.attackRangeType == AttackRangeType.Melee)
        {
            FightRuleUtil.CheckHurtHudun(damage, targetUnit, other, false, true, false);
        }
    }
   
}

public class SuckBlood_F : Buff{
    int value;
    public SuckBlood_F(){}
    protected override void BuffStart()
    {       
        // The flat heal per hit is rounded once when the buff starts.
        value = Mathf.RoundToInt(sourceUnit.fightUnitAttribute.god_and_totem_buff[29]);
        targetUnit.OnNoramlAttackHit += OnNoramlAttackHit;
    }
    protected override void BuffEnd()
    {
        targetUnit.OnNoramlAttackHit -= OnNoramlAttackHit;
    }
    void OnNoramlAttackHit(params object[] objs)
    {
        DisplayUtil.showHp(value, targetUnit, true ,false);
        targetUnit.FrameIncrementHp += value;
    }   
}
public class SuckBlood_P : Buff{
    float value;
    public SuckBlood_P(){}
    protected override void BuffStart()
    {       
        value = sourceUnit.fightUnitAttribute.god_and_totem_buff[28];
        targetUnit.OnNoramlAttackHit += OnNoramlAttackHit;
    }
    protected override void BuffEnd()
    {
        targetUnit.OnNoramlAttackHit -= OnNoramlAttackHit;
    }
    void OnNoramlAttackHit(params object[] objs)
    {
        int damage = ( int)objs[0];
        // This is a percentage of the hit amount, e.g. 200 at a value of 10 heals 20; there is no
        // minimum, so small hits can heal 0.
        int hp = Mathf.RoundToInt(damage*value/100);
        DisplayUtil.showHp(hp, targetUnit, true ,false);
        targetUnit.FrameIncrementHp += hp;
    }   
}
