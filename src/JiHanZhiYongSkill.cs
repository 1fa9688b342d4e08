/*
 * Shows the start effect, then runs DunQiangSkill's effect frame, which shows it again.
 */
using UnityEngine;

public class JiHanZhiYongSkill : DunQiangSkill
{
    
    public override void DoEffectFrame() {
		ShowTargetSkillStartEffect (attacker, attacker.attackEffectGameObject.transform);
		base.DoEffectFrame ();
	}
}
