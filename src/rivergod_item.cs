using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// One river god task row: two material slots and the fish reward in slot 2, its hand-in button
/// (Btn), the shortage mask and the claimed mark (okObj).
/// </summary>
public class rivergod_item : MonoBehaviour {
	public List<Image> item_img_list = new List<Image>();
	public List<Text> count_text_list = new List<Text>();
	public GameObject Btn;
	public GameObject mask;
	public GameObject okObj;
	public UGUISpriteAnimation anim;

	void Awake() {
		anim.OnEnd = anim_end;
		anim.gameObject.SetActive(false);
	}

	/// <summary>
	/// Plays the claim effect; when it ends the row shows as claimed, as init shows a rewarded task.
	/// </summary>
	public void play_anim() {
		Btn.SetActive(false);
		anim.gameObject.SetActive(true);
		anim.Play();
	}

	void anim_end() {
		anim.gameObject.SetActive(false);
		mask.SetActive(false);
		okObj.SetActive(true);
	}
}
