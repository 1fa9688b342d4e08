/*
 * One-button message popup: init sets the three texts, and confirm_click runs the optional
 * callback once, clears it, and closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class One_Button_Pop_manager : MonoBehaviour {

    public Text title_txt;
    public Text content_txt;
    public Text btn_txt;
    public delegate void ClickDelegate();
    public ClickDelegate confirm_callback;

    public void init(string title, string content, string btn)
    {
        title_txt.text = title;
        content_txt.text = content;
        btn_txt.text = btn;
    }

    public void confirm_click()
    {
        if (confirm_callback != null)
        {
            confirm_callback();
            // Cleared so that a later confirm, without a newly set callback, does not run this one
            // again.
            confirm_callback = null;
        }
        Define.UI_Root_mngr.close_popmenu();
    }
}
