using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One goods tile of the shop, with what its confirm popup needs: cost type (1 gold, 2 diamond),
/// cost and description.
/// </summary>
public class shopitem : MonoBehaviour {
	public new Text name;
	public Image itemImg;
	public Image costImg;
	public Text cost;
	public GameObject DisCountObj;
	public Text offcountText;
	public Text basecostText;
	public Text offcostText;

	[HideInInspector]
	public int id;
	[HideInInspector]
	public int costtype;
	[HideInInspector]
	public int cost_count;
	[HideInInspector]
	public string des_info;
}
