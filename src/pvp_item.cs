using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One opponent row of the PVP list. The buttons are direct children, so their parent is this row.
/// </summary>
public class pvp_item : MonoBehaviour {
	public Text NameText;
	public Text RankText;
	public Text attack_text;
	public Image icon_img;
	public GameObject Button_Challenge;
	public GameObject Button_Add;
	public GameObject winObj;
	public GameObject loseObj;

	[HideInInspector]
	public int id;
}
