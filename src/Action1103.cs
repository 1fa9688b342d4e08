/// <summary>
/// Submits an in-app purchase receipt string as OrderInfo for server verification. The integer
/// reply is returned under "DIAMOND" in a new ActionResult; until a reply arrives the field is
/// null.
/// </summary>
public class Action1103 : GameAction
{
    ActionResult actionResult;

    // 构造函数
    public Action1103()
        : base(ActionIDDefine.VerifyAppStoreOrderInfo)
    {
    }

    // 发送包
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString("OrderInfo", actionParam.Get<string>("OrderInfo"));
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
