/*
 * Sends action 1062 with "HeroId" then "SkillIndex" from the caller's parameters, written as two
 * 32-bit integers in that order; the reply body is not decoded.
 */
using GameServer.Script.Global;
using GameServer.Script.Info;

public class Action1062 : GameAction
{
    private ActionResult actionResult;

    public Action1062()
        : base(1062)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("HeroId", actionParam.Get<int>("HeroId"));
        writer.writeInt32("SkillIndex", actionParam.Get<int>("SkillIndex"));
    }

    protected override void DecodePackage(NetReader reader)
    {

    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
