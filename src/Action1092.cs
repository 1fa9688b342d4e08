/// <summary>
/// Refuses a pending friend request by sending its ID. Nothing is decoded from the reply, so
/// GetResponseData returns the unset field.
/// </summary>
public class Action1092 : GameAction
{
    ActionResult actionResult;

    // 构造函数
    public Action1092()
        : base(ActionIDDefine.RefuseFriendRequest)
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
    }

    // 获取协议回传的数据
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
