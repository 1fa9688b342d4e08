/*
 * Configures the enemy side: Enemy group, targeting the mine group, plus six wave and six pack
 * spawn points.
 */
using UnityEngine;

public class EnemyFightGroup :FightGroup{
	public Vector3[] wave_pos{ get; set; }
	public Vector3[] pack_pos{ get; set; }
	// Use this for initialization
	public override void init(){
		group = GroupType.Enemy;
		targetGroup = Singleton<FightManager>.GetInstance().mineGroup;

		wave_pos = new Vector3[6];
		pack_pos = new Vector3[6];
		for (int i = 0; i < 6; i++) {
			// Slot i gets x = base + 80i and z = 700 + 2i (700 to 710), so the 800 cap is never
			// reached.
			wave_pos [i] = Common.set_v3 (Define.monster_wave_position + 80 * (i), 0, Mathf.Min (700 + i * 2,800));
			pack_pos [i] = Common.set_v3 (Define.monster_pack_position + 80 * (i), 0, Mathf.Min (700 + i * 2,800));
		}
	}
}
