/*
 * Refreshes growth for one planted field per call and moves a static cursor across six field
 * slots, so each field is revisited every sixth call. It also picks a field's icon index from its
 * state.
 */
using UnityEngine;

public class Field_manager
{
	public Field_manager()
	{
	}
	
	
	private static int next_field_index = 0;
	
	/// <summary>
	/// Updates the plant.
	/// </summary>
	public static void update_plants()
	{
		Field field = Game_Data.fields[next_field_index];
		if (field.seed_id > 0) {
			if (UI_Root_manager.get_current_ui() == Define.UI_submenu.Field_Menu) {
				Field_menu_manager field_menu_mngr = Define.UI_Root_mngr.get_current_menu_manager<Field_menu_manager>();
				field_menu_mngr.update_seed_state(next_field_index);
			}
			// The phase runs from 0 to 3 and is based on the seconds left until harvest_time. With
			// 300 s total and 150 s left, ceil(150*3/300)=2, which gives phase 1. No time left
			// gives phase 3, and more than the full time left gives phase 0.
			int total_growing_time = (int)field.need_growing_time.TotalSeconds;
			float growed_time = (int)(field.harvest_time - System.DateTime.Now).TotalSeconds;
			int current_phase = Mathf.CeilToInt(growed_time * 3 / total_growing_time);
			current_phase = 3 - Mathf.Clamp(current_phase, 0, 3);
			field.phase = current_phase;
			Define.UI_Root_mngr.home_mngr.char_mngr.refresh_carrot(next_field_index);
			if (current_phase == 3) {
				Red_Dot.can_harvest[next_field_index] = true;
			}
		}
		
		next_field_index++;
		// The cursor wraps after the sixth slot, so fields must hold at least six entries.
		if (next_field_index >= 6) {
			next_field_index = 0;
		}
	}
	
	/// <summary>
	/// 根据地块的状态获取图片
	/// </summary>
	/// <param name="field"></param>
	/// <returns>The field icon index.</returns>
	public static int get_field_icon_index(Field field)
	{
		switch (field.state) {
			case Define.Field_state.kLocked:
				return 1;
			case Define.Field_state.kWeed:
				return 1;
			case Define.Field_state.kOpenSpace:
				return 3;
			default:
				return Base_Data.plant[field.seed_id].icon_list[field.phase];
			
		}
	}
}
