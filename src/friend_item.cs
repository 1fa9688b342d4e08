/*
 * Fills one row of a friend list and shows only the buttons that fit the menu it appears in.
 */
using UnityEngine;
using UnityEngine.UI;


public class friend_item : MonoBehaviour
{
	public Image icon_img;
	public Text name;
	public Text onlinetime;
	public GameObject btn_vist;
	public GameObject btn_add;
	public GameObject btn_agree;
	public GameObject btn_jujue;


	[HideInInspector]
	public int id;
	[HideInInspector]
	public string role_name=string.Empty;
	/// <summary>
	/// head_icon must be a numeric string, or int.Parse throws. All four buttons are hidden first;
	/// then the menu type shows visit for the friend list, agree and reject for applications, add
	/// for the add menu, and none for the delete menu.
	/// </summary>
	public void init(string _name, string head_icon, string _last_online_time, Define.Friend_Menu_Type type)
	{
		role_name = _name;
		int icon_id = int.Parse (head_icon);
		icon_img.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SAMLL_HERO,icon_id);
		name.text = role_name;
		onlinetime.text = _last_online_time;

		btn_vist.SetActive(false);
		btn_add.SetActive(false);
		btn_agree.SetActive(false);
		btn_jujue.SetActive(false);

		if (type==Define.Friend_Menu_Type.FriendListMenu)
		{
			btn_vist.SetActive(true);
		}
		if (type == Define.Friend_Menu_Type.FriendApplicationMenu)
		{
			btn_jujue.SetActive(true);
			btn_agree.SetActive(true);
		}
		if (type==Define.Friend_Menu_Type.FriendAddMenu)
		{
			btn_add.SetActive(true);
		}
		if (type == Define.Friend_Menu_Type.FriendDeleteMenu)
		{
		}

	}
	
}
