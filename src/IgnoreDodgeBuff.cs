/// <summary>
/// 无视闪避
/// </summary>
public class IgnoreDodgeBuff : Buff
{
    public IgnoreDodgeBuff()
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
