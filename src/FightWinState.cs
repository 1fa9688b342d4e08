/*
 * Idles on entry, then logs "Win" on every tick while the state stays current.
 */
using UnityEngine;

public class FightWinState : State<FightUnit>
{
    public override void Enter(FightUnit target)
    {
        target.idle();
    }

    public override void Execute(FightUnit target)
    {
        Debug.Log("Win");
    }

    public override void Exit(FightUnit target)
    {
    }
}
