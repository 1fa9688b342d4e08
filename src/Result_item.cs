/*
 * Shows one reward's sprite and count when setInfo is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class Result_item : MonoBehaviour {

	public Image itemImg;
	public Text countText;

	public void setInfo(Sprite _sprite, int count)
	{
		itemImg.sprite = _sprite;
		countText.text = count.ToString();
	}
}
