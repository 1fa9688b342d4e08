using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Pointer hooks of a UI object: Get adds the component once, and each event calls its delegate
/// with the object.
/// </summary>
public class MyButton : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler {
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;
	public VoidDelegate onDown;
	public VoidDelegate onUp;
	public VoidDelegate onExit;

	public static MyButton Get(GameObject go) {
		MyButton button = go.GetComponent<MyButton>();
		if (button == null) {
			button = go.AddComponent<MyButton>();
		}
		return button;
	}

	public void OnPointerClick(PointerEventData eventData) {
		if (onClick != null) {
			onClick(gameObject);
		}
	}

	public void OnPointerDown(PointerEventData eventData) {
		if (onDown != null) {
			onDown(gameObject);
		}
	}

	public void OnPointerUp(PointerEventData eventData) {
		if (onUp != null) {
			onUp(gameObject);
		}
	}

	public void OnPointerExit(PointerEventData eventData) {
		if (onExit != null) {
			onExit(gameObject);
		}
	}
}
