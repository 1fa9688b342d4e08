using UnityEngine;

public static class ComponentExtensions {
	/// <summary>
	/// The component's transform as a RectTransform (null for a non-UI object).
	/// </summary>
	public static RectTransform rectTransform(this Component component) {
		return component.transform as RectTransform;
	}
}
