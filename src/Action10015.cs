/// <summary>
/// Sends action 10015 with the Handler and PassportId strings read from ActionParam, and
/// GetResponseData returns the actionResult field.
/// </summary>
public class Action10015 : GameAction
{
    private ActionResult actionResult;


    public Action10015()
        : base(10015)
    { }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString("Handler", actionParam.Get<string>("Handler"));
        writer.writeString("PassportId", actionParam.Get<string>("PassportId"));
    }
    protected override void DecodePackage(NetReader reader)
    {
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
