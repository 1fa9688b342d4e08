/// <summary>
/// 死亡后触发效果，显示特效和清楚buff
/// </summary>
public class DeathBuff : Buff
{
    public DeathBuff()
    {

    }
    protected override void BuffStart()
    {
        // Hooks OnDeath to the target's death; BuffEnd unhooks it.
        targetUnit.OnBeKilled += OnDeath;
    }

    protected override void BuffEnd()
    {
        targetUnit.OnBeKilled -= OnDeath;
    }

    void OnDeath(params object[] objs)
    {
        // Shows the start effect on death, then clears this buff.
        ShowEffect(startEffect);
        ClearBuff();
    }
}
