/// <summary>
/// Sends HeroId and Pos to change a characteristic. The server's new talent ID comes back as one
/// integer, which is stored under "NEWTALENT" in a fresh ActionResult for GetResponseData.
/// </summary>
public class Action1098 : GameAction
{
    ActionResult actionResult;

    // 构造函数
    public Action1098()
        : base(ActionIDDefine.UseChangeCharacteristic)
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

        actionResult = new ActionResult();
        actionResult["NEWTALENT"] = talentId;
    }

    // 获取协议回传的数据
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
