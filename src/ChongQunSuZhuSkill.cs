/*
 * Keeps XingHuoSkill1's flow but attaches a ChongQunMissile to each spawned object, wired with the
 * target, the attacker and the action data.
 */
using UnityEngine;

public class ChongQunSuZhuSkill : XingHuoSkill1 {

    public override void CreateMissile(UnityEngine.GameObject go, FightUnit target)
    {
        ChongQunMissile missile = go.AddComponent<ChongQunMissile>();
        missile.target = target;
        missile.attacker = attacker;
        missile.attackActionData = attackActionData;
    }
}
