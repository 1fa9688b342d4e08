/*
 * Sends action 1070 with two integer fields, "Index" then "step", taken from the caller's
 * parameters; the reply body is not decoded and nothing shared changes.
 */
using System;
using GameServer.Script.Global;
using GameServer.Script.Info;

public class Action1070: GameAction
{
    private ActionResult actionResult;

    public Action1070()
        : base(1070)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("Index", actionParam.Get<int>("Index"));

        writer.writeInt32("step", actionParam.Get<int>("step"));
    }

    protected override void DecodePackage(NetReader reader)
    {

    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
