using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One seed of the seed bag; seed_id is the plant id.
/// </summary>
public class seed_item : MonoBehaviour {
	public Image iconImg;
	public Text countText;

	[HideInInspector]
	public int seed_id;
}
