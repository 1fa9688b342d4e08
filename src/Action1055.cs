/*
 * Sends action 1055 with no fields, stores the reply's string under "MSG", and sets the shared
 * Red_Dot.has_new_friend flag from the byte that follows, where any nonzero byte means true.
 */
using System;
using GameServer.Script.Global;
using GameServer.Script.Info;

public class Action1055: GameAction
{
    private ActionResult actionResult;

    public Action1055()
        : base(1055)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["MSG"] = reader.readString();
        Red_Dot.has_new_friend = Convert.ToBoolean(reader.getByte());
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
