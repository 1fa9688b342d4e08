using UnityEngine;
using System;

/// <summary>
/// Identifies a stage by area, stage and difficulty, which together key Base_Data.map_area.
/// </summary>
public class Map_Area  {

	public Map_Area(int new_main_index = 1, int new_stage_index = 1, int new_difficulty = 1) {
		main_index = new_main_index;
		stage_index = new_stage_index;
		difficulty = new_difficulty;

		searching_time = 0;
		// Default DateTime is DateTime.MinValue, which is already in the past, so a new area has
		// no boss cooldown pending.
		boss_cd_time = new DateTime ();
	}

	/// <summary>
	/// エリアのID
	/// </summary>
	/// <value>The main_index.</value>
	public int main_index{ get; set; }

	/// <summary>
	/// ステージのID
	/// </summary>
	/// <value>The stage_index.</value>
	public int stage_index{ get; set; }

	/// <summary>
	/// 難易度
	/// </summary>
	/// <value>The difficulty.</value>
	public int difficulty{ get; set; }

	/// <summary>
	/// ボスを現す時間
	/// </summary>
	/// <value>The searching_time.</value>
	public float searching_time{ get; set; }

	/// <summary>
	/// ボス挑戦クールタイム
	/// </summary>
	/// <value>The boss_cd_time.</value>
	public DateTime boss_cd_time{ get; set; }

}
