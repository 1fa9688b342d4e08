/*
 * Keeps XingHuoSkill1's screen shake and flow, but each missile object gets a ChongQunMissile
 * bound to its target, the attacker and the action data.
 */
using UnityEngine;

public class ZhaDanYuSkill :XingHuoSkill1
{

    public override void CreateMissile(GameObject go, FightUnit target)
    {
        ChongQunMissile missile = go.AddComponent<ChongQunMissile>();
        missile.target = target;
        missile.attacker = attacker;
        missile.attackActionData = attackActionData;
    }
}
