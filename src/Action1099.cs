/// <summary>
/// Sends HeroId and Pos for AddCharacteristic. The decoder reads one integer talent ID from the
/// reply but builds no ActionResult, so GetResponseData returns null.
/// </summary>
public class Action1099 : GameAction
{
    ActionResult actionResult;

    // 构造函数
    public Action1099()
        : base(ActionIDDefine.AddCharacteristic)
    {
    }

    // 发送包
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("HeroId", actionParam.Get<int>("HeroId"));
        writer.writeInt32("Pos", actionParam.Get<int>("Pos"));
    }

    // 接收包
    protected override void DecodePackage(NetReader reader)
    {
        int talentId = reader.getInt();
    }

    // 获取协议回传的数据
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
