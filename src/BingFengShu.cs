/*
 * Reuses BaoLeiShu's damage, but its effect frame only unsubscribes, so no center effect appears;
 * the hit effect is anchored on the target's own transform.
 */
using UnityEngine;

/// <summary>
/// 冰封术
/// </summary>
public class BingFengShu : BaoLeiShu
{
	public override void DoEffectFrame()
	{
        attacker.EffectFrameHandler -= DoEffectFrame;
	}

    public override void ShowAttachSkillEffect(FightUnit targetUnit)
    {
        ShowTargetSkillTargetEffect(targetUnit, targetUnit.myTransform);
    }
}
