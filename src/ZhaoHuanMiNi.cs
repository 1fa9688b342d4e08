/*
 * Each skill frame runs the inherited Call once, skipping base DoSkillFrame.
 */
using UnityEngine;

public class ZhaoHuanMiNi : ZhaoHuan {
	public override void DoSkillFrame() {
		for (int i = 0; i < 1; i++) {
			Call ();
		}
	}
}
