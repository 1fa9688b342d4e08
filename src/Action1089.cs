/*
 * Sends a friend's Name and a LandId for the ClickFriendSeed action, then wraps the server's text
 * reply under "MSG" in a new ActionResult.
 */
using Model;


/// <summary>
/// Each decode builds a new ActionResult, so GetResponseData reports only the latest reply.
/// </summary>
public class Action1089 : GameAction
{
    ActionResult actionResult;

    // 构造函数
    public Action1089()
        : base(ActionIDDefine.ClickFriendSeed)
    {
    }

    // 发送包
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString("Name", actionParam.Get<string>("Name"));
        writer.writeInt32("LandId", actionParam.Get<int>("LandId"));
    }

    // 接收包
    protected override void DecodePackage(NetReader reader)
    {
        string retMsg = reader.readString();
        actionResult = new ActionResult();
        actionResult["MSG"] = retMsg;
    }

    // 获取协议回传的数据
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
