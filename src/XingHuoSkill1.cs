/*
 * A JianYu1 variant. It shakes the screen before the inherited skill frame runs and gives each
 * missile object an XingHuoMissile1 bound to its target, the attacker and the action data.
 */
using UnityEngine;

public class XingHuoSkill1 : JianYu1
{
    public override void DoSkillFrame()
    {
        Define.UI_Root_mngr.battle_mngr.shake_screen(5, 10);
        base.DoSkillFrame();
    }
    public override void CreateMissile(GameObject go, FightUnit target)
    {
        XingHuoMissile1 missile = go.AddComponent<XingHuoMissile1>();
        missile.target = target;
        missile.attacker = attacker;
        missile.attackActionData = attackActionData;
    }
}
