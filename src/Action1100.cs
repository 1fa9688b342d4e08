/// <summary>
/// Requests the UseFreashCD action for one stage, sending BigLevel, SmallLevel and Difficulty in
/// that order. The reply is not decoded, and the response field stays null.
/// </summary>
public class Action1100 : GameAction
{
    ActionResult actionResult;

    // 构造函数
    public Action1100()
        : base(ActionIDDefine.UseFreashCD)
    {
    }

    // 发送包
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("BigLevel", actionParam.Get<int>("BigLevel"));
        writer.writeInt32("SmallLevel", actionParam.Get<int>("SmallLevel"));
        writer.writeInt32("Difficulty", actionParam.Get<int>("Difficulty"));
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
