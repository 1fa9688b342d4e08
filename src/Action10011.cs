/// <summary>
/// Sends action 10011 with the Handler, PassportId and Mobile strings taken from ActionParam, and
/// GetResponseData returns the stored actionResult field.
/// </summary>
public class Action10011 : GameAction
{
    private ActionResult actionResult; 

    public class ResIInfo
    {
        public int code { get; set; }
    }

    public Action10011()
        : base(10011)
    { }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // Each value is read from ActionParam by its key and written under the same name, in this
        // order.
        writer.writeString("Handler", actionParam.Get<string>("Handler"));
        writer.writeString("PassportId", actionParam.Get<string>("PassportId"));
        writer.writeString("Mobile", actionParam.Get<string>("Mobile"));
    }
    protected override void DecodePackage(NetReader reader)
    {

    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
