/// <summary>
/// Action with id 1001 that sends GameID 1 and decodes a counted list of server records into an
/// ActionResult under the key "serverInfos", which GetResponseData returns.
/// </summary>
public class Action1001 : GameAction
{
    private ActionResult actionResult;

    public Action1001():base(1001) {}

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("GameID", 1);
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();

        // The reply starts with a record count, and a count of zero yields an empty array.
        int count = reader.getInt();
        ActionResult[] array = new ActionResult[count];

        for (int i = 0; i < count; i++)
        {
            ActionResult ar = new ActionResult();
            reader.recordBegin();
            // The reader is sequential, so fields must be read in exactly this order: ID, Name,
            // Status, BaseUrl, Weight, TargetServer, ActiveNum.
            ar["ID"] = reader.getInt();
            ar["Name"] = reader.readString();
            ar["Status"] = reader.readString();
            ar["BaseUrl"] = reader.readString();
            ar["Weight"] = reader.getInt();
            ar["TargetServer"] = reader.getInt();
            ar["ActiveNum"] = reader.getInt();
            reader.recordEnd();
            array[i] = ar;
        }
        actionResult["serverInfos"] = array;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
