/*
 * Holds the icon, name and count text of one battle item entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class battle_item_element : MonoBehaviour {
    public Image item_icon;
    public Text name_text;
    public Text count_text;
}
