/*
 * Battle HUD for manual mode, plus a small Note data holder. Manual_Panel_manager reads the fever
 * count, combo count and fever state from Manual_Battle_manager, and god data from Game_Data. It
 * uses these to redraw the combo digits, a fever power bar, three god buttons and four note
 * buttons. Update polls Define.current_boss every frame to show the boss portrait, name, level and
 * three stacked HP bars. reset_panel_layout picks the background and pause sprites by
 * Define.panel_age and clears has_got_boss so the boss header is read again. refresh_all_ui resets
 * the drawn power bar and redraws the rest.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Groups a transform, an object and an index.
/// </summary>
public class Note
{
	public Transform trans { get; set; } 
	
	public GameObject obj  { get; set; } 
	
	public int index  { get; set; } 
}


public class Manual_Panel_manager : MonoBehaviour 
{
	public Sprite[] btn_pressed_sprite;
	public Sprite[] btn_unpressed_sprite;
	public Sprite[] god_highlight_sprite;
	public Sprite[] god_lowlight_sprite;
	public Sprite[] bg_bottom_sprite;
	public Sprite[] bg_up_sprite;
	public Sprite[] pause_sprite;
	public Sprite[] power_bar_sprite;
	public Sprite[] num_txt_sprite;
	
	// Element
	public Manual_Battle_manager manual_mngr;
	public Image up_bg_img;
	public Image bottom_bg_img;
	public Image pause_btn_img;
	// Element for boss
	public Image boss_portrait;
	public Text boss_name_txt;
	public Text boss_level_txt;
	public Image boss_hp_bar_img_1;
	public Image boss_hp_bar_img_2;
	public Image boss_hp_bar_img_3;
	// Element for combie count
	public Image num_xx_img;
	public Image num_x_img;
	public Image power_bar_img;
	public GameObject fire_effect;
	// Element for full bar effect
	public List<GameObject> full_bar_effect_obj_list = new List<GameObject>();
	// Element for god
	public List<Image> god_btn_img_list = new List<Image>();
	public List<GameObject> god_effect_obj_list = new List<GameObject>();
	// Element for note button
	public List<GameObject> note_btn_obj_list = new List<GameObject>();
	public List<Image> note_btn_img_list = new List<Image>();
	public List<Image> note_btn_effect_img_list = new List<Image>();
	// Element for screen burst effect
	public RectTransform screen_effect_trans;
	// Other variable
	public List<Sprite> god_sprite_list = new List<Sprite>();

	/// <summary>
	/// The value currently drawn on the power bar; when the fever count falls, this lags behind it.
	/// </summary>
	private int power_bar_display_count;
	/// <summary>
	/// Set once the boss header is filled, so later frames only update HP; reset_panel_layout
	/// clears it.
	/// </summary>
	private bool has_got_boss;

	void Awake()
	{
		// The two thresholds equal 720/1136 and 640/1136. Wider screens get 720x1136 and narrower
		// ones 640x1136; in between, the width follows the ratio, so 0.6 gives 681.6x1136.
		float curRatio = (float)Screen.width / (float)Screen.height;
		
		if(curRatio > 0.63380283f){
			screen_effect_trans.sizeDelta = Common.set_v2(720, 1136);
		}
		
		else if(curRatio < 0.5633803f){
			screen_effect_trans.sizeDelta = Common.set_v2(640, 1136);
		}
		
		else{
			screen_effect_trans.sizeDelta = Common.set_v2(1136 * curRatio, 1136);
		}
	}

	void Update () 
	{
		// Show boss hp
		if(Define.current_boss.Count > 0){
			if(!has_got_boss){
				boss_portrait.enabled = true;
				int active_id = Define.current_boss[0].fightUnitAttribute.id;
				// Ids above Define.boss_start get their own icon (index id minus 901) and name;
				// the others share icon 31 and the elite name key.
				if(active_id>Define.boss_start) {
					boss_portrait.sprite = Preload.getInstance ().getIconSpriteByIndext (Define.IconType.ICON_BOSS, Define.current_boss[0].fightUnitAttribute.id - 901);
					boss_name_txt.text = Language_manager.get_value(Define.string_type.Creature, Base_Data.creature[Define.current_boss[0].fightUnitAttribute.id].name_key);
				} else {
			
					boss_portrait.sprite = Preload.getInstance ().getIconSpriteByIndext (Define.IconType.ICON_BOSS, 31);
					boss_name_txt.text = Language_manager.get_value (Define.string_type.Creature, "boss_elite");
				}

				boss_level_txt.text = "Lv." + Define.current_boss[0].fightUnitAttribute.level;
				has_got_boss = true;
			}else{
				// HP is summed over all current bosses, so the bars show their combined share.
				int cur_hp = 0;
				int max_hp = 0;
				foreach(FightUnit boss in Define.current_boss){
					cur_hp += boss.currentHp;
					max_hp += boss.MaxHP;
				}
				float percentage = (float)cur_hp/(float)max_hp;
				// Each bar covers a third of the HP, and fillAmount clamps to 0..1; at 50%, bar 1
				// gets -0.5 (clamped to 0), bar 2 gets 0.5, and bar 3 gets 1.5 (clamped to 1).
				boss_hp_bar_img_1.fillAmount = percentage * 3 - 2;
				boss_hp_bar_img_2.fillAmount = percentage * 3 - 1;
				boss_hp_bar_img_3.fillAmount = percentage * 3;
			}
		}else{
			boss_portrait.enabled = false;
			boss_name_txt.text = string.Empty;
			boss_level_txt.text = string.Empty;
			boss_hp_bar_img_1.fillAmount = 0;
			boss_hp_bar_img_2.fillAmount = 0;
			boss_hp_bar_img_3.fillAmount = 0;
		}
	}

	public void reset_panel_layout()
	{
		has_got_boss = false;

		// Hide boss portrait
		boss_name_txt.text = string.Empty;
		boss_level_txt.text = string.Empty;
		
		boss_portrait.enabled = false;
		boss_hp_bar_img_1.fillAmount = 1;
		boss_hp_bar_img_2.fillAmount = 1;
		boss_hp_bar_img_3.fillAmount = 1;

		int age = (int)Define.panel_age;

		// Reset the lower part of panel
		bottom_bg_img.sprite = bg_bottom_sprite[age];
		
		// Reset the upper part of panel
		up_bg_img.sprite = bg_up_sprite[age];
		// A boss with id at least boss_start uses the sprite three past the age sprite, so
		// bg_up_sprite holds boss variants at age+3.
		if(Define.current_boss.Count > 0 && Define.current_boss[0].fightUnitAttribute.id >= Define.boss_start){
			up_bg_img.sprite = bg_up_sprite[age+3];
		}
		// Reset the pause button
		pause_btn_img.sprite = pause_sprite[age];
	}

	/// <summary>
	/// Two layouts for the four note buttons: one row at x -234, -78, 78, 234, or a 2x2 grid.
	/// </summary>
	void set_note_btn_position_on_flat()
	{
		note_btn_obj_list[0].transform.localPosition = Common.set_v3(-234, 0, 0);
		note_btn_obj_list[1].transform.localPosition = Common.set_v3(-78, 0, 0);
		note_btn_obj_list[2].transform.localPosition = Common.set_v3(78, 0, 0);
		note_btn_obj_list[3].transform.localPosition = Common.set_v3(234, 0, 0);
	}

	void set_note_btn_position_in_corner()
	{
		note_btn_obj_list[0].transform.localPosition = Common.set_v3(-78, -72, 0);
		note_btn_obj_list[1].transform.localPosition = Common.set_v3(78, -72, 0);
		note_btn_obj_list[2].transform.localPosition = Common.set_v3(-78, 84, 0);
		note_btn_obj_list[3].transform.localPosition = Common.set_v3(78, 84, 0);
	}

	public void refresh_all_ui()
	{
		refresh_combo_count();
		power_bar_display_count = 0;
		refresh_power_bar();
		refresh_god();
	}

	public void refresh_power_bar()
	{
		if(power_bar_display_count > manual_mngr.get_fever_count()){
			// When the fever count drops, the drawn value falls at most 2 per call and uses sprite
			// 1; for example, 250 drawn with 200 actual gives 248. When the count rises or holds,
			// the drawn value jumps to it and uses sprite 0.
			power_bar_display_count -= Mathf.Min(2, power_bar_display_count - manual_mngr.get_fever_count());
			power_bar_img.sprite = power_bar_sprite[1];
		}else{
			power_bar_display_count = manual_mngr.get_fever_count();
			power_bar_img.sprite = power_bar_sprite[0];
		}

		// A full bar is 300; the three full-bar effects light at 100, 200 and 300.
		power_bar_img.fillAmount = power_bar_display_count / 300.0f;

		for(int i=0; i<3; i++){
			if(manual_mngr.get_fever_count() >= i*100 + 100){
				full_bar_effect_obj_list[i].SetActive(true);
			}else{
				full_bar_effect_obj_list[i].SetActive(false);
			}
		}
	}

	public void refresh_combo_count()
	{
		int combo_count = manual_mngr.get_combo_count();

		// Splits the combo into digits, for example 37 into tens sprite 3 and ones sprite 7; below
		// 10, the tens image is hidden.
		if(combo_count > 9)	{
			num_xx_img.enabled = true;
			num_xx_img.sprite = num_txt_sprite[combo_count / 10];
		}else{
			num_xx_img.enabled = false;
		}
		num_x_img.sprite = num_txt_sprite[combo_count % 10];

		fire_effect.SetActive(manual_mngr.is_fever());
	}

	public void refresh_god()
	{
		// From 100 fever on, the god buttons use the highlight sprites. A slot id of 0 or less
		// takes sprite 0; otherwise the icon index of the god's type is used. Effects show only
		// while in fever.
		if(manual_mngr.get_fever_count() >= 100){
			for(int i=0; i<3; i++){
				if(Game_Data.current_gods[i] <= 0){
					god_btn_img_list[i].sprite = god_highlight_sprite[0];
				}else{
					int type = Game_Data.gods[Game_Data.current_gods[i]].type;
					god_btn_img_list[i].sprite = god_highlight_sprite[Base_Data.god[type].icon_index];
				}
				god_effect_obj_list[i].SetActive(manual_mngr.is_fever());
			}

			// If the StartBattleTutoral tutorial is unfinished and at step 6, reaching 100 fever
			// advances it.
			if(!TutoralManager.getInstance().get_tutoral_state(Define.Tutoral_Type.StartBattleTutoral) && TutoralManager.getInstance().currentStep == 6) {
				TutoralManager.getInstance().Next(Define.Tutoral_Type.StartBattleTutoral);
			}
		}else{
			for(int i=0; i<3; i++){
				if(Game_Data.current_gods[i] <= 0){
					god_btn_img_list[i].sprite = god_lowlight_sprite[0];
				}else{
					int type = Game_Data.gods[Game_Data.current_gods[i]].type;
					god_btn_img_list[i].sprite = god_lowlight_sprite[Base_Data.god[type].icon_index];
				}
				god_effect_obj_list[i].SetActive(false);
			}
		}
	}

	public void press_beat_btn(int index)
	{
		Common.btn_pressed(note_btn_obj_list[index]);
		// The sprite arrays are indexed by the button index, matching the note button lists.
		note_btn_img_list[index].sprite = btn_pressed_sprite[index];
		manual_mngr.note_btn_pressed(index);
	}

	public void unpress_beat_btn(int index)
	{
		Common.btn_unpressed(note_btn_obj_list[index]);
		note_btn_img_list[index].sprite = btn_unpressed_sprite[index];
	}

	public void highlight_btn(int index)
	{
		// Killing the tween first makes a quick repeat hit restart the flash from transparent:
		// 0.15 s in, then 0.3 s out.
		note_btn_effect_img_list[index].DOKill();
		note_btn_effect_img_list[index].color = Common.set_color(1, 1, 1, 0);
		note_btn_effect_img_list[index].DOColor(Common.set_color(1, 1, 1, 1), 0.15f)
		.OnComplete(()=>note_btn_effect_img_list[index].DOColor(Common.set_color(1, 1, 1, 0), 0.3f));
	}

	public void lowlight_btn(int index)
	{
		note_btn_effect_img_list[index].DOKill();
		note_btn_effect_img_list[index].color = Common.set_color(1, 1, 1, 0);
	}
}
