/// <summary>
/// Submits three 64-bit values, p1, p2 and p3, read from ActionParam as ulong and written with
/// writeInt64. The reply is not decoded, so GetResponseData returns null.
/// </summary>
public class Action1108 : GameAction
{
    ActionResult actionResult;

    // 构造函数
    public Action1108()
        : base(ActionIDDefine.SubmitPics)
    {
    }

    // 发送包
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt64("p1", actionParam.Get<ulong>("p1"));
        writer.writeInt64("p2", actionParam.Get<ulong>("p2"));
        writer.writeInt64("p3", actionParam.Get<ulong>("p3"));
    }

    // 接收包
    protected override void DecodePackage(NetReader reader)
    {
    }

    // 获取协议回传的数据
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
