/*
 * Button handler that cycles the global Time.timeScale through 1, 2 and 3 and shows the value as
 * X1 to X3.
 */
using UnityEngine;

public class Speed_Up : MonoBehaviour {

    public UnityEngine.UI.Text ui_txt;

    bool can_use;

    int speed_rate = 1;

    void OnEnable()
    {
        speed_rate = 1;
        ui_txt.text = "X1";
        can_use = true;
    }

    public void speed_up()
    {
        if (!can_use)
            return;

        speed_rate++;
        if (speed_rate > 3) {
            speed_rate = 1;
        }
        Time.timeScale = speed_rate;
        ui_txt.text = "X" + speed_rate.ToString();
    }

    public void reset_speed()
    {
        speed_rate = 1;
        Time.timeScale = 1;
        ui_txt.text = "X1";

        // After a reset, speed_up does nothing until the object is enabled again and OnEnable
        // allows it.
        can_use = false;
    }
}
