// Stand-in for the Scut client SDK's GameAction: one request/reply pair. Compiled into the game's
// assembly (as the SDK's scripts are in Unity), because its members name the game's ActionResult.
public abstract class GameAction
{
    public const int A1037_ReadSundryShop = 1037;
    public const int A1042_ReadRiverGodTask = 1042;
    public const int A1087_GetRemainFaith_JJC = 1087;

    protected GameAction(int actionId)
    {
        ActionId = actionId;
    }

    /// <summary>The id the request goes out under.</summary>
    public int ActionId { get; private set; }

    protected abstract void SendParameter(NetWriter writer, ActionParam actionParam);

    protected abstract void DecodePackage(NetReader reader);

    public abstract ActionResult GetResponseData();

    /// <summary>The request body: actionId, then the action's own parameters.</summary>
    internal byte[] BuildPackage(ActionParam actionParam)
    {
        NetWriter writer = NetWriter.Instance;
        NetWriter.resetData();
        writer.writeInt32("actionId", ActionId);
        SendParameter(writer, actionParam);
        byte[] data = writer.PostData();
        NetWriter.resetData();
        return data;
    }

    internal void Decode(NetReader reader)
    {
        DecodePackage(reader);
    }
}
