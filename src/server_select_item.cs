using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the server list.
/// </summary>
public class server_select_item : MonoBehaviour
{
    public int id;
    public Text severNameText;
    public Image stateImg;
    public Text stateText;
}
