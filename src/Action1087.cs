/// <summary>
/// Requests faith with a Count parameter. The single integer in the reply is stored under "REMAIN"
/// in a new ActionResult, which GetResponseData returns; before any reply it returns null.
/// </summary>
public class Action1087 : GameAction
{
    ActionResult actionResult;

    // 构造函数
    public Action1087()
        : base(ActionIDDefine.GetFaith)
    {
    }

    // 发送包
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("Count", actionParam.Get<int>("Count"));
    }

    // 接收包
    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        int faith = reader.getInt();
        actionResult["REMAIN"] = faith;
    }

    // 获取协议回传的数据
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
