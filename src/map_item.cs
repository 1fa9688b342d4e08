using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One map area entry in the map lists; the menus fill its name, icon and state marks.
/// </summary>
public class map_item : MonoBehaviour {
	public Text map_name;
	public Image map_icon;
	public GameObject select;
	public GameObject locked;

	[HideInInspector]
	public int map_id;
}
