/// <summary>
/// Sends a crop-plot speed-up request identified by LandId. The reply body is not read, so
/// GetResponseData returns the field unassigned.
/// </summary>
public class Action1088 : GameAction
{
    ActionResult actionResult;

    // 构造函数
    public Action1088()
        : base(ActionIDDefine.SeedSpeedUp)
    {
    }

    // 发送包
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("LandId", actionParam.Get<int>("LandId"));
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
