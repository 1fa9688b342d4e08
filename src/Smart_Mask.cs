using UnityEngine;

/// <summary>
/// The tutorial's mask: four dark panels leave open the rectangle from top_left to bottom_right
/// (in the mask's own coordinates, y up). Taps reach what lies under the opening only when the
/// step asks for a click; otherwise the blocker covers it.
/// </summary>
public class Smart_Mask : MonoBehaviour {
	// Far enough past any screen edge that the panels always reach it.
	private const float kExtent = 4096f;

	public RectTransform top_panel;
	public RectTransform bottom_panel;
	public RectTransform left_panel;
	public RectTransform right_panel;
	public RectTransform click_blocker;

	/// <summary>
	/// Darkens the whole screen and takes every tap.
	/// </summary>
	public void init_black() {
		init(Vector2.zero, Vector2.zero, false);
	}

	public void init(Vector2 top_left, Vector2 bottom_right, bool can_click) {
		float width = bottom_right.x - top_left.x;
		float height = top_left.y - bottom_right.y;
		float middle_y = (top_left.y + bottom_right.y) / 2;

		place(top_panel, new Vector2(0, top_left.y + kExtent / 2), new Vector2(kExtent * 2, kExtent));
		place(bottom_panel, new Vector2(0, bottom_right.y - kExtent / 2), new Vector2(kExtent * 2, kExtent));
		place(left_panel, new Vector2(top_left.x - kExtent / 2, middle_y), new Vector2(kExtent, height));
		place(right_panel, new Vector2(bottom_right.x + kExtent / 2, middle_y), new Vector2(kExtent, height));
		place(click_blocker, new Vector2(top_left.x + width / 2, middle_y), new Vector2(width, height));

		click_blocker.gameObject.SetActive(!can_click);
		gameObject.SetActive(true);
	}

	private static void place(RectTransform panel, Vector2 center, Vector2 size) {
		panel.anchoredPosition = center;
		panel.sizeDelta = size;
	}
}
