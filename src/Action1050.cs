/*
 * Sends action 1050 with no request fields and walks the reply's counted list, where each record
 * holds two integers read in order inside its own recordBegin/recordEnd pair.
 */
using GameServer.Script.Global;
using GameServer.Script.Info;
using LitJson;

public class Action1050: GameAction
{
    private ActionResult actionResult;

    public Action1050()
        : base(1050)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected override void DecodePackage(NetReader reader)
    {
        int temp = reader.getInt();

        // The count read just before the loop sets how many records are consumed; zero reads none.
        for (int i = 0; i < temp; i++)
        {
            reader.recordBegin();
            int _id = reader.getInt();
            int _left = reader.getInt();
            reader.recordEnd();
        }
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
