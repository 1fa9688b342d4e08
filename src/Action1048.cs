/*
 * Sends action 1048 with no request fields and turns the reply's counted list of integer ids into
 * one hyphen-joined string, stored under "MSG" in a new result that GetResponseData returns.
 */
using GameServer.Script.Global;
using GameServer.Script.Info;
using LitJson;

public class Action1048 : GameAction
{
    private ActionResult actionResult;

    public Action1048()
        : base(1048)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {

    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        int temp = reader.getInt();

        string msg = string.Empty;
        int index = 0;
        // index always equals i, so only the last id gets no trailing hyphen: ids 5, 7, 9 give
        // "5-7-9", and a count of 0 leaves "MSG" as an empty string.
        for (int i = 0; i < temp; i++)
        {
            reader.recordBegin();
            int id = reader.getInt();
            if (index == temp - 1)
            {
                msg += id.ToString();
            }
            else
            {
                msg += id.ToString() + "-";
            }
            index++;
            reader.recordEnd();
        }
        actionResult["MSG"] = msg;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
