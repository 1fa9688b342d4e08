/// <summary>
/// A warning message and what its OK button does.
/// </summary>
public class WarningModel
{
    public string message;
    public WarningResult result;

    public WarningModel(string message, WarningResult result)
    {
        this.message = message;
        this.result = result;
    }
}
