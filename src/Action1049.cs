/*
 * Sends action 1049 with a single integer field "ID" copied from the caller's parameters; the
 * reply body is not read here.
 */
using GameServer.Script.Global;
using GameServer.Script.Info;
using LitJson;

public class Action1049 : GameAction
{
    private ActionResult actionResult;

    public Action1049()
        : base(1049)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("ID", actionParam.Get<int>("ID"));
    }

    protected override void DecodePackage(NetReader reader)
    {

    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
