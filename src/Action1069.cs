/*
 * Sends action 1069 with no fields and stores the reply's single string under "MSG" in a new
 * result, which GetResponseData then returns.
 */
using GameServer.Script.Global;
using GameServer.Script.Info;

public class Action1069 : GameAction
{
    private ActionResult actionResult;

    public Action1069()
        : base(1069)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {

    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["MSG"] = reader.readString();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
