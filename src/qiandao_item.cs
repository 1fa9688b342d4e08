using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One day of the sign-in calendar. itemImg must be a direct child, as the menu reads the day
/// from its parent's name.
/// </summary>
public class qiandao_item : MonoBehaviour {
	public Image bgImg;
	public Image itemImg;
	public Text countText;
	public Text dayText;
	public GameObject duihao;
	public UGUISpriteAnimation anim;
}
