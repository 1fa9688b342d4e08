/// <summary>
/// What the OK button of a warning does.
/// </summary>
public class WarningResult
{
    private readonly System.Action ok_action;

    public WarningResult(System.Action ok_action)
    {
        this.ok_action = ok_action;
    }

    public void ok()
    {
        if (ok_action != null)
        {
            ok_action();
        }
    }
}
