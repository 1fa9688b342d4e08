using UnityEngine;

/// <summary>
/// Shows one warning at a time; ok_click (the OK button) runs the warning's result and closes it.
/// </summary>
public class WarningManager
{
    private static WarningManager instance;

    public WarningModel current { get; private set; }

    public static WarningManager getInstance()
    {
        if (instance == null)
        {
            instance = new WarningManager();
        }
        return instance;
    }

    public void showMessage(WarningModel model)
    {
        current = model;
        Debug.LogWarning(model.message);
    }

    public void ok_click()
    {
        WarningModel model = current;
        current = null;
        if (model != null && model.result != null)
        {
            model.result.ok();
        }
    }
}
