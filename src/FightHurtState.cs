/*
 * Fight state with no behaviour; a unit in it does nothing on any hook.
 */
using UnityEngine;

public class FightHurtState : State<FightUnit>
{
    public override void Enter(FightUnit target)
    {
    }

    public override void Execute(FightUnit target)
    {
    }

    public override void Exit(FightUnit target)
    {
    }
}
