using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// One task row: title, progress, up to five reward icons, and the claim button (mask), which is
/// a direct child.
/// </summary>
public class task_item : MonoBehaviour {
	public Text titleText;
	public Text countText;
	public List<Image> item_img_list = new List<Image>();
	public List<Text> item_count_list = new List<Text>();
	public GameObject mask;
	public GameObject rewardedObj;

	[HideInInspector]
	public int task_id;
	[HideInInspector]
	public string key;
}
