using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the PVP ranking page.
/// </summary>
public class pvp_rank_item : MonoBehaviour {
	public Image headImg;
	public Image rank_icon_Img;
	public Text rankText;
	public Text NameText;
	public Text AttackText;
	public Text otherText;
	public Text desText;
}
