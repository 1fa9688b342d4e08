/*
 * BaoLeiShu variant whose per-hit effect is the targetEffect attached to each target's head effect
 * object.
 */
using UnityEngine;
/// <summary>
/// 冰警魂爆
/// </summary>
public class BingJingHongBao : BaoLeiShu
{
    public override void ShowAttachSkillEffect(FightUnit targetUnit)
    {
        Util.AddBuffEffects(attackActionData.targetEffect, targetUnit.headEffectGameObject.transform);
    }
}
