/*
 * Calls Xuanyun once on entry; the state does nothing per tick or on exit.
 */
using UnityEngine;

public class FightXuanYunState : State<FightUnit>
{
    public override void Enter(FightUnit target)
    {
        target.Xuanyun();
    }

    public override void Execute(FightUnit target)
    {
    }

    public override void Exit(FightUnit target)
    {
    }
}
