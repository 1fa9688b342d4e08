/*
 * Friend-search popup whose input field falls back to fixed placeholder text when it is left empty
 * after editing. Sending only resets that text and closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Search_Friend_popmenu : MonoBehaviour {

    public RectTransform bgRect;
    public InputField input;

    bool isFinishingEditing;
    string input_info;
    readonly string backUpString = "输入好友昵称";

    public void OnChangeValue(string value){

        // The placeholder returns only when the value is empty after OnEndEdit; clearing the field
        // while still typing leaves it empty.
        if (string.IsNullOrEmpty(value) && isFinishingEditing)
        {
            input.text = backUpString;
            isFinishingEditing = false;
        }
        input_info = value;
    }

    public void OnEndEdit(string value)
    {
        isFinishingEditing = true;
    }

    public void send_massage()
    {
        input.text = backUpString;
        close_popmenu();
    }

    public void close_popmenu()
    {
        // Closing is blocked while a request is pending.
        if (!Define.has_call_back)
            return;
        Define.UI_Root_mngr.close_popmenu();
    }
}
