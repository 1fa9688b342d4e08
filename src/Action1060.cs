/*
 * Sends action 1060 with no fields and replaces Game_Data.pvp_info_data with a new object built
 * from the reply's two integers.
 */
using GameServer.Script.Global;
using GameServer.Script.Info;

public class Action1060 : GameAction
{
    private ActionResult actionResult;

    public Action1060()
        : base(1060)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        
    }

    protected override void DecodePackage(NetReader reader)
    {
        // Object initializers assign in written order, so rankNo takes the first integer and
        // rankTypeEnum the second.
        Game_Data.pvp_info_data = new Pvp_Info_data()
        {
            rankNo = reader.getInt(),
            rankTypeEnum = reader.getInt(),
        };
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
