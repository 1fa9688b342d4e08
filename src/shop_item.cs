using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One diamond pack of the diamond shop. ButtonObj is a direct child, so its parent is this row.
/// </summary>
public class shop_item : MonoBehaviour {
	public Text nameText;
	public Text infoText;
	public Text spriceText;
	public GameObject ButtonObj;
	public GameObject mask;

	[HideInInspector]
	public int id;
}
