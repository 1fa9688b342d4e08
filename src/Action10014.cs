/// <summary>
/// Sends action 10014 with Handler and PassportId, then reads the reply as an Action10014ResData
/// value and stores its IsBind integer under "MSG".
/// </summary>
public class Action10014 : GameAction
{
    private ActionResult actionResult;

    public Action10014()
        : base(10014)
    { }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString("Handler", actionParam.Get<string>("Handler"));
        writer.writeString("PassportId", actionParam.Get<string>("PassportId"));
    }
    protected override void DecodePackage(NetReader reader)
    {
        Action10014ResData data = reader.readValue<Action10014ResData>();
        int IsBind = data.IsBind;

        actionResult = new ActionResult();
        // IsBind is stored as an int rather than a string, so callers reading "MSG" get a boxed
        // integer.
        actionResult["MSG"] = IsBind;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }

    public class Action10014ResData
    {
        public int IsBind { get; set; }
    }
}
