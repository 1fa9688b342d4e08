/// <summary>
/// Sends a payment check with the RetailUid and cpOrderId strings. The integer reply is returned
/// under "DIAMOND" in a new ActionResult; the field stays null until a reply is decoded.
/// </summary>
public class Action1106 : GameAction
{
    ActionResult actionResult;

    // 构造函数
    public Action1106()
        : base(ActionIDDefine.CheckXiaoMiPayment)
    {
    }

    // 发送包
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString("RetailUid", actionParam.Get<string>("RetailUid"));
        writer.writeString("cpOrderId", actionParam.Get<string>("cpOrderId"));
    }

    // 接收包
    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["DIAMOND"] = reader.getInt();
    }

    // 获取协议回传的数据
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
