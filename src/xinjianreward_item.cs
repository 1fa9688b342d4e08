using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One attachment of a mail.
/// </summary>
public class xinjianreward_item : MonoBehaviour {
	public Image itemIcon;
	public Text countText;
}
