using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One mail in the mailbox; id is the key into Game_Data.mail_date.
/// </summary>
public class xinxiang_item : MonoBehaviour {
	public Text title;
	public Text info;
	public GameObject reward_btn;

	[HideInInspector]
	public int id;
}
