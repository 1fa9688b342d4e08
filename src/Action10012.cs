/// <summary>
/// Sends action 10012 carrying Handler, PassportId, an integer Code and newPwd, all read from
/// ActionParam under the same keys.
/// </summary>
public class Action10012 : GameAction
{
    private ActionResult actionResult; 
    
    public Action10012()
        : base(10012)
    { }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString("Handler", actionParam.Get<string>("Handler"));
        writer.writeString("PassportId", actionParam.Get<string>("PassportId"));
        // Code is the only field written as a 32-bit integer; the others go as strings.
        writer.writeInt32("Code", actionParam.Get<int>("Code"));
        writer.writeString("newPwd", actionParam.Get<string>("newPwd"));
    }
    protected override void DecodePackage(NetReader reader)
    {
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
