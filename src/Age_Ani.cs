/*
 * Sets building_img to the sprite for the tribe's current age or the next one; sp_list slot 0
 * holds age 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Age_Ani :MonoBehaviour
 {
  
	public Image building_img;
	public List<Sprite> sp_list;
	
	public void set_origion_building(){
		building_img.sprite = sp_list [(int)Game_Data.tribe.age-1];
	}
	public void set_next_building(){
		building_img.sprite = sp_list [(int)Game_Data.tribe.age];
	}

 } 
