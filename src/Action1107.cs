/// <summary>
/// Requests a double boss reward, sending the reward kind as "type". No reply fields are decoded,
/// and no ActionResult is built.
/// </summary>
public class Action1107 : GameAction
{
    ActionResult actionResult;

    // 构造函数
    public Action1107()
        : base(ActionIDDefine.GetBossDoubleReward)
    {
    }

    // 发送包
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("type", actionParam.Get<int>("type"));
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
