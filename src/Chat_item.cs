/*
 * Exposes the Text component on the same object, fetched once in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class Chat_item : MonoBehaviour {
	[HideInInspector]
	public Text text;

	void Awake() {
		text = GetComponent<Text>();
	}
}
