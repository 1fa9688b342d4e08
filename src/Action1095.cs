/// <summary>
/// Uses a gold item chosen by ID and stores the integer reply under "MSG" in a new ActionResult.
/// Despite the key name, the value is an int, so readers must cast it as one.
/// </summary>
public class Action1095 : GameAction
{
    ActionResult actionResult;

    // 构造函数
    public Action1095()
        : base(ActionIDDefine.UseGoldItem)
    {
    }

    // 发送包
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("ID", actionParam.Get<int>("ID"));
    }

    // 接收包
    protected override void DecodePackage(NetReader reader)
    {
        int ret = reader.getInt();
        actionResult = new ActionResult();
        actionResult["MSG"] = ret;
    }

    // 获取协议回传的数据
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
