/*
 * Drives the battle background that BG_manager builds. It picks the terrain for the current map
 * stage or arena age, scrolls every layer with wrap-around on each update call, and tweens the
 * layers vertically between the auto and manual battle views.
 */
using UnityEngine;
using DG.Tweening;

public class Battle_BG_manager : BG_manager {
	public void init_battle_map_bg() {

		clean_bg();
		load_bg (Base_Data.map_area [Game_Data.current_map_area.main_index] [Game_Data.current_map_area.stage_index] [Game_Data.current_map_area.difficulty].terrain, Define.Map_BG_width);
	}


	public void init_arena_bg() {
		clean_bg();
		load_bg(801 + (int)Define.panel_age, Define.Home_BG_width);
	}

	public void update_module() {
		if (is_loading) {
			return;
		}
		for (int i = 0; i < layer_count; i++) {
			// Each layer moves left by bg_speed plus its natural speed, times its factor, per
			// second; wrapping keeps x within one loop width, so with a width of 2560 an x of
			// -2565 becomes -5.
			bg_layer_obj [i].transform.Translate (Common.set_v3 ((-bg_speed - bg_layer_natural_speed[i]) * Time.deltaTime * bg_layer_speed_factor[i], 0f, 0f));
			float x = bg_layer_obj [i].transform.localPosition.x;

			if (x < -bg_layer_loop_width [i]) {
				bg_layer_obj [i].transform.Translate (Common.set_v3 (bg_layer_loop_width [i], 0f, 0f));
			} else if (x > 0f) {
				bg_layer_obj [i].transform.Translate (Common.set_v3 (-bg_layer_loop_width [i], 0f, 0f));
			}
		}
	}

	public void switch_to_manual_battle_mode() {
		for (int i = 0; i < layer_count; i++) {
			bg_layer_obj [i].transform.DOLocalMoveY (-220f * bg_layer_y_factor[i], 0.4f);
		}
	}

	public void switch_to_auto_battle_mode() {
		for (int i = 0; i < layer_count; i++) {
			bg_layer_obj [i].transform.DOLocalMoveY (0f, 0.4f);
		}
	}

}
