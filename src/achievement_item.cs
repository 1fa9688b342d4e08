/*
 * Holds the icon, name, info, button and mask of one achievement entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class achievement_item : MonoBehaviour {
	public Image iconImg;
	public Text nameText;
	public Text infoText;
    public GameObject button;
    public GameObject mask;

}
