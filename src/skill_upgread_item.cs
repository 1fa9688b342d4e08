using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One skill row of the skill upgrade menu. buttonObj is a direct child, so its parent is this
/// row. Opening the row shows the description (txt_rect) and turns the arrow over; the menu moves
/// the rows below.
/// </summary>
public class skill_upgread_item : MonoBehaviour {
	public Image iconImg;
	public Text nameText;
	public Text desText;
	public RectTransform txt_rect;
	public Text cdText;
	public Text costText;
	public GameObject buttonObj;
	public Text buttonText;
	public GameObject mask;
	public GameObject LockPanal;
	public Image Arrow;

	[HideInInspector]
	public int button_indext;
	[HideInInspector]
	public bool lock_state;
	[HideInInspector]
	public bool open_state;

	void Awake() {
		close_info();
	}

	public void open_info() {
		open_state = true;
		txt_rect.gameObject.SetActive(true);
		Arrow.transform.localScale = Common.set_v3(1, -1, 1);
	}

	public void close_info() {
		open_state = false;
		txt_rect.gameObject.SetActive(false);
		Arrow.transform.localScale = Common.set_v3(1, 1, 1);
	}
}
