/// <summary>
/// Sends the AddGoldAndDiamond action with no parameters and decodes nothing from the reply, so
/// GetResponseData returns null.
/// </summary>
public class Action2001 : GameAction
{
    ActionResult actionResult;

    // 构造函数
    public Action2001()
        : base(ActionIDDefine.AddGoldAndDiamond)
    {
    }

    // 发送包
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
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
