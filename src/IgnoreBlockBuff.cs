/// <summary>
/// 无视格挡
/// </summary>
public class IgnoreBlockBuff : Buff
{
    public IgnoreBlockBuff()
    {

    }
    /// <summary>
    /// Start and end do nothing; any effect comes from the buff being present.
    /// </summary>
    protected override void BuffStart()
    {
        //处理在计算中，允许被无视
    }

    protected override void BuffEnd()
    {
    }
}
