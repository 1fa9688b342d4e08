using UnityEngine;

/// <summary>
/// Watches the request in flight: start_timer when it is sent, stop_timer when its callback
/// arrives. A request still unanswered after time_out seconds shows a warning and frees
/// Define.has_call_back so the player can try again.
/// </summary>
public class TimeOutManager : MonoBehaviour
{
    public const float time_out = 15f;
    private static TimeOutManager instance;
    private float dead_line;
    private bool running;

    public static TimeOutManager getInstance()
    {
        if (instance == null)
        {
            GameObject obj = new GameObject("TimeOutManager");
            DontDestroyOnLoad(obj);
            instance = obj.AddComponent<TimeOutManager>();
        }
        return instance;
    }

    public void start_timer()
    {
        running = true;
        dead_line = Time.realtimeSinceStartup + time_out;
    }

    public void stop_timer()
    {
        running = false;
    }

    void Update()
    {
        if (running && Time.realtimeSinceStartup > dead_line)
        {
            running = false;
            Define.has_call_back = true;
            WarningManager.getInstance().showMessage(new WarningModel("网络连接超时，请重试", new WarningResult(null)));
        }
    }
}
