/*
 * Scrolls the looping home background and character strip between menu stops. A menu switch sets a
 * target, wrapped to the nearest copy on the circular track, and update_module eases toward it.
 * After a manual drag, update_module follows the scroll object's x instead. The resulting speed
 * moves each parallax layer and the characters, and each wraps within its loop width.
 */
using UnityEngine;

public class Home_BG_manager : BG_manager {

	public Transform scroll_trans;
	public Transform character_trans;

	private float current_position;
	private float target_position;
	/// <summary>
	/// Stop positions in background-width units, indexed by the submenu enum value.
	/// </summary>
	private float[] ui_pos = new float[]{0,1,1,3,6,9,3.7f,5.3f,6.6f}; 
	private bool is_auto_move = true;
	private float last_scroll_x = 0;


	/// <summary>
	/// Shifts the target by whole track lengths until it lies within half a track of the current
	/// position, so the move takes the short way. On a 10-width track, going from 1 to 9 becomes
	/// going to -1.
	/// </summary>
	public void switch_to_home_bg(Define.UI_submenu ui_index)
	{
		is_auto_move = true;
		target_position  = ui_pos[(int)ui_index] * Define.Home_BG_width;
		float turn_tar = target_position - current_position;
		while (Mathf.Abs (turn_tar) > Define.Home_BG_width * Define.Home_BG_UI_count / 2)
		{
			target_position -= Mathf.Sign (turn_tar) * Define.Home_BG_width * Define.Home_BG_UI_count;
			turn_tar = target_position - current_position;
		}
	}


	/// <summary>
	/// Resets positions and speeds, then loads background 901 plus the age index, with
	/// loading_complete assigned as loading_off.
	/// </summary>
	public void init_home_map_bg()
	{
		
		Define.UI_Root_mngr.close_curtain_at_home ();
		clean_bg ();
		target_position = 0;
		current_position = 0;
		bg_speed = 0;
		last_scroll_x = 0;
		Vector3 v3 = character_trans.localPosition;
		v3.x = 0;
		character_trans.localPosition = v3;
		v3 = scroll_trans.localPosition;
		v3.x = 0;
		scroll_trans.localPosition = v3;


		load_bg (901 + (int)Define.panel_age, Define.Home_BG_width);
		this.loading_off = this.loading_complete;
	}

	public void loading_complete()
	{
		switch_to_home_bg (Define.UI_submenu.Op_Menu);
		Define.UI_Root_mngr.open_curtain_at_home ();
	}

	/// <summary>
	/// A drag switches to manual following, except on the heroes format menu.
	/// </summary>
	public void maunul_move()
	{
		
		if (UI_Root_manager.get_current_ui () == Define.UI_submenu.Heroes_format_menu)
			return;
		is_auto_move = false;
	}

	public void update_module()
	{
		if (is_loading)
			return;
		if (is_auto_move) 
		{
			float turn_tar = target_position - current_position;
			if (turn_tar != 0)
			{
				// Speed is the gap times the time factor, clamped between the minimum and maximum
				// and signed toward the target. A step that would cross the target lands exactly
				// on it.
				bg_speed = Mathf.Sign(turn_tar) * Mathf.Min(Mathf.Max (Define.Home_BG_switch_min_speed, Mathf.Abs(turn_tar) * Define.Home_BG_switch_time_factor), Define.Home_BG_switch_max_speed);
				float turn_distance = bg_speed * Time.deltaTime;
				if (Mathf.Sign(turn_tar - turn_distance) != Mathf.Sign(turn_tar))
				{
					bg_speed = turn_tar / Time.deltaTime;
					turn_distance = turn_tar;
				}
				current_position += turn_distance;


			}
			else
			{
				bg_speed = 0;	
			}
				
			
		}
		else
		{
			// In manual mode, the move is the scroll object's x change since the last frame.
			float turn_distance = last_scroll_x - scroll_trans.localPosition.x;
			bg_speed = turn_distance / Time.deltaTime;
			current_position += turn_distance;
		}
		last_scroll_x = scroll_trans.localPosition.x;
		for (int i = 0; i < layer_count; i ++)
		{
			// Layers with a negative factor drift at their natural speed only and ignore
			// scrolling.
			if (bg_layer_speed_factor [i] < 0)
			{
				bg_layer_obj [i].transform.Translate (Common.set_v3 (-bg_layer_natural_speed [i] * Time.deltaTime, 0, 0));
			}
			else
			{
				bg_layer_obj [i].transform.Translate (Common.set_v3 ((-bg_speed - bg_layer_natural_speed [i]) * Time.deltaTime * bg_layer_speed_factor [i], 0, 0));
			}


			// Each layer is shifted by one loop width to stay between minus its loop width and
			// zero.
			float x = bg_layer_obj [i].transform.localPosition.x;
			if (x < -bg_layer_loop_width [i]) {
				bg_layer_obj [i].transform.Translate (Common.set_v3 (bg_layer_loop_width [i], 0, 0));
			}
			else if (x > 0)
			{
				bg_layer_obj [i].transform.Translate (Common.set_v3 (-bg_layer_loop_width [i], 0, 0));
			}

		}
		character_trans.Translate (Common.set_v3 (-bg_speed * Time.deltaTime, 0, 0));
		// The character strip wraps every 7200 units in the same way.
		if (character_trans.localPosition.x < -7200) {
			character_trans.Translate (Common.set_v3 (7200, 0, 0));
		} else if (character_trans.localPosition.x > 0) {
			character_trans.Translate (Common.set_v3 (-7200, 0, 0));
		}
	}




}
