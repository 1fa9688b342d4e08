/// <summary>
/// Requests a hero transformation by writing HeroId and then EvoluteToType as the target type. The
/// reply is left undecoded, and no ActionResult is produced.
/// </summary>
public class Action1102 : GameAction
{
    ActionResult actionResult;

    // 构造函数
    public Action1102()
        : base(ActionIDDefine.UseHeroTransform)
    {
    }

    // 发送包
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("HeroId", actionParam.Get<int>("HeroId"));
        writer.writeInt32("EvoluteToType", actionParam.Get<int>("EvoluteToType"));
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
