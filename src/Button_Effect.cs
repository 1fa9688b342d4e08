/*
 * Scales a button to 95% with a click sound, or to 110% silently, when it is pressed, and restores
 * scale 1 when it is released.
 */
using UnityEngine;

public class Button_Effect : MonoBehaviour {
	
	public Button_Effect () {}
	
	/** 
	 * 按钮按下时的效果
	 */
	public void btn_pressed (GameObject self) {

		// Mathf.Sign keeps a mirrored button with a negative x scale mirrored.
		self.transform.localScale =  Common.set_v3(Mathf.Sign(self.transform.localScale.x)*0.95f,0.95f,1);

        Audio_manager.Ins().play_ui_button_sound();
	}
	
	public void btn_pressed_without_sound (GameObject self) {
		
		self.transform.localScale =  Common.set_v3(Mathf.Sign(self.transform.localScale.x)*1.1f,1.1f ,1);
	}
	
	/** 
	 * 按钮弹起时的效果
	 */ 
	public void btn_unpressed (GameObject self) {
		
		self.transform.localScale =  Common.set_v3(Mathf.Sign(self.transform.localScale.x)*1,1 ,1);
		
	}
}
