using System.Collections.Generic;
/// <summary>
/// 减伤，分担伤害，生命共享（释放者受到的伤害由目标自身及目标身上具有该buff的友军共同分担　）
/// </summary>
public class HpShareBuff : Buff
{
    public HpShareBuff()
    {

    }

    /// <summary>
    /// Static list shared by all instances; OnHpHurt links only the holders of one side.
    /// </summary>
    public static List<FightUnit> ShareFightUnits = new List<FightUnit>();
    protected override void BuffStart()
    {
        targetUnit.OnBeHurt += OnHpHurt;
        ShareFightUnits.Add(targetUnit);
    }

    protected override void BuffEnd()
    {
        targetUnit.OnBeHurt -= OnHpHurt;
        ShareFightUnits.Remove(targetUnit);
    }


    /// <summary>
    /// Each other holder on the holder's side takes the same hit from its own hp (a heal comes as
    /// a negative hit).
    /// </summary>
    void OnHpHurt(params object[] objs)
    {
        int hurt = (int)objs[0];
        for (int i = ShareFightUnits.Count - 1; i >= 0; i--)
        {
            if (ShareFightUnits[i] != targetUnit && ShareFightUnits[i].fightGroup == targetUnit.fightGroup)
            {
                ShareFightUnits[i].currentHp -= hurt;
            }
        }
    }
}
