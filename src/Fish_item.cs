/*
 * Holds the count text, image, button, and hidden id and count of one fish entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fish_item : MonoBehaviour {
    public Text countText;
    public Image img;
    public MyButton button;

	[HideInInspector]
	public int Id;
	[HideInInspector]
	public int count;
}
