/// <summary>
/// Hits the current target several times in one skill. StartAttack reads a hit count from the first
/// effect value, and each skill frame lowers it by one and deals skill damage if the target is
/// alive. The base skill-frame logic runs only on the frame where the count reaches exactly 0. For
/// example, with "3" there are three hits and base runs after the third.
/// </summary>
public class KuangJi : ActionSkill
{
    int count = 0;
    public override void StartAttack()
    {
        // This is reset on every StartAttack, so an earlier use of the skill does not carry over.
        count = int.Parse(attackActionData.effectValues[0]);
        base.StartAttack();
    }

    public override void DoSkillFrame()
    {
        count--;
        if (attacker.CheckTargetAlive())
        {
            FightRuleUtil.SkillAttackDamage(attacker, attacker.targetUnit);
        }
        if(count == 0)
            base.DoSkillFrame();
    }

    public override void DoEffectFrame()
    {
        ShowTargetSkillStartEffect(attacker, attacker.attackEffectGameObject.transform);
        base.DoEffectFrame();
    }
}
