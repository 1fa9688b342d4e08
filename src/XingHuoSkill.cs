/*
 * Follows JianYu's flow, but each missile object gets an XingHuoMissile wired to its target, the
 * attacker and the action data.
 */
using UnityEngine;

public class XingHuoSkill : JianYu
{
    public override void CreateMissile(GameObject go, FightUnit target)
    {
        XingHuoMissile missile = go.AddComponent<XingHuoMissile>();
        missile.target = target;
        missile.attacker = attacker;
        missile.attackActionData = attackActionData;
    }
}
