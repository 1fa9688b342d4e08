using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One material slot of the tax screen: material id, the count it holds and its selected mark.
/// </summary>
public class paytax_item : MonoBehaviour {
	public Image iconImg;
	public Text countText;
	public GameObject SelectObj;

	[HideInInspector]
	public int id;
	[HideInInspector]
	public int count;
}
