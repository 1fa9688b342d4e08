/*
 * Holds one shortcut button's visuals and lets a manager swap its sprite, tint its text for the
 * highlight, lowlight or locked state, and toggle its tip bubble.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Short_Cut_controller : MonoBehaviour {

	public Image btn_img;//按钮Image
	public Text btn_txt;//按钮的文本
	public GameObject tip_obj;
	
	Color highlight_color = new Color(1.0f,0.7294118f,0.0f,1.0f);//高亮时的颜色
	Color lowlight_color = new Color(0.93333334f,0.92941177f,0.6431373f,1.0f);//低亮时的颜色
	Color lock_color = new Color(0.87058824f,0.87058824f,0.87058824f,1.0f);

    /// <summary>
    /// Hidden from the Inspector; the shortcut manager sets it false for locked menus and checks it
    /// before switching.
    /// </summary>
    [HideInInspector]
	public bool menu_state = true;

	public void set_tip_bubble (bool state) {
		
		tip_obj.SetActive(state);
	}
	
	public void set_btn_img (Sprite new_img) {
		
		btn_img.sprite = new_img;
	}
	
	public void set_txt_highlight () {
		
		btn_txt.color = highlight_color;
	}
	
	public void set_txt_lowlight () {
		
		btn_txt.color = lowlight_color;
	}
	public void set_txt_lock () {
		
		btn_txt.color = lock_color;
	}
}
