using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Pointer and drag hooks of an object: Get adds the component once, and each event calls its
/// delegate with the object (a drag also with the pointer's movement).
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IDragHandler {
	public delegate void VoidDelegate(GameObject go);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public VoidDelegate onDown;
	public VoidDelegate onUp;
	public VoidDelegate onExit;
	public VectorDelegate onDrag;

	public static EventTriggerListener Get(GameObject go) {
		EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
		if (listener == null) {
			listener = go.AddComponent<EventTriggerListener>();
		}
		return listener;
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

	public void OnDrag(PointerEventData eventData) {
		if (onDrag != null) {
			onDrag(gameObject, eventData.delta);
		}
	}
}
