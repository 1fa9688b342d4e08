using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One totem of the totem grids: totem id, the count in stock and its new mark.
/// </summary>
public class totem_item : MonoBehaviour {
	public Image iconImg;
	public Text countText;
	public GameObject mask;
	public GameObject tip;

	[HideInInspector]
	public int id;
	[HideInInspector]
	public int count;
}
