/*
 * Holds the icon, name, animation object, hero level type and index of one button, plus a
 * light_state flag that starts true.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZhuanzhiButtonItem : MonoBehaviour {
	public Image iconImg;
	public Text nameText;
	public GameObject anim;
	public Define.HerosLevel_Type type;
	public int index;

	[HideInInspector]
	public bool light_state = true;
}
