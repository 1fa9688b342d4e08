/// <summary>
/// While active, each normal attack hit by the target applies every buff id listed in effectValues,
/// at this buff's level, to the unit it is targeting, with the target as source.
/// </summary>
public class LiZhua : Buff
{
    protected override void BuffStart()
    {
        targetUnit.OnNoramlAttackHit += OnAttachBuff;
    }

    protected override void BuffEnd()
    {
        targetUnit.OnNoramlAttackHit -= OnAttachBuff;
    }

    protected virtual void OnAttachBuff(params object[] objs)
    {
        for (int i = 0; i < effectValues.Length; i++)
        {
            BuffData buff = Singleton<ResourcesManager>.GetInstance().buffDatas[(int)effectValues[i]][buffData.level];
            Singleton<BuffManager>.GetInstance().AddNewBuff(targetUnit.targetUnit, targetUnit, buff);

        }
    }
}
