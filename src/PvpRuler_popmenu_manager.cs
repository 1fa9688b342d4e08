/*
 * Shows or hides the left and right arrows of the PvP rules scroll view as its content moves, and
 * closes on request.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SimpleJSON;
using DG.Tweening.Core.Enums;

public class PvpRuler_popmenu_manager : MonoBehaviour {
    public RectTransform grid_rect;
    public RectTransform mask_rect;
    public GameObject left_arrow;
    public GameObject right_arrow;
	
	public void scroll_rect_value_changed()
	{
		left_arrow.SetActive (true);
        right_arrow.SetActive(true);
        // The bounds are half the width gap between content and mask. Example: content 1200 wide
        // and mask 600 wide hide the right arrow below x -300 and the left one above 300. Content
        // narrower than the mask hides both at x 0.
        if (grid_rect.localPosition.x < (mask_rect.rect.width - grid_rect.rect.width) / 2.0f)
        {
            right_arrow.SetActive(false);
        }
        if (grid_rect.localPosition.x > (grid_rect.rect.width - mask_rect.rect.width) / 2.0f)
        {
            left_arrow.SetActive(false);
        }
	}

    public void close_pop_menu()
    {
        Define.UI_Root_mngr.close_popmenu();
    }

}
