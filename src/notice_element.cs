using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the notice list; notice_index is the notice's key in Game_Data.game_notice.
/// </summary>
public class notice_element : MonoBehaviour
{
    public int notice_index;
    public Text title;
    public Text date;
}
