/*
 * Forwards presses on this object to the home character manager.
 */
using UnityEngine;

public class Hero_Button : MonoBehaviour {

	void Awake () 
	{
		MyButton.Get (this.gameObject).onDown = this.press;
	}

	public void press(GameObject go)
	{
		Define.UI_Root_mngr.home_mngr.char_mngr.press_hero(go);
	}
}
