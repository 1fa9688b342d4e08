/// <summary>
/// Sends action 10013 with Handler, Mobile, an integer Code and PassportId from ActionParam,
/// written in that order.
/// </summary>
public class Action10013 : GameAction
{
    private ActionResult actionResult;


    public Action10013()
        : base(10013)
    { }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString("Handler", actionParam.Get<string>("Handler"));
        writer.writeString("Mobile", actionParam.Get<string>("Mobile"));
        // Code is read from ActionParam as an int and written with writeInt32, unlike the string
        // fields around it.
        writer.writeInt32("Code", actionParam.Get<int>("Code"));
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
