/*
 * Sends action 1067 with no fields and stores the reply's one integer as text under "MSG" in a new
 * result, so a reply of 0 gives "0".
 */
using GameServer.Script.Global;
using GameServer.Script.Info;

public class Action1067 : GameAction
{
    private ActionResult actionResult;

    public Action1067()
        : base(1067)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        int result = reader.getInt();
        actionResult["MSG"] = result.ToString();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
