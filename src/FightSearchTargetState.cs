/*
 * Search state. A unit that still has a live target moves toward it, even when it is already in
 * range. Otherwise it tries to find a target, faces it, and then attacks or moves depending on
 * range. Finding nothing keeps the state, so the search repeats next tick.
 */
using UnityEngine;

public class FightSearchTargetState : State<FightUnit>
{
    public override void Enter(FightUnit target)
    {
        target.idle();
    }

    public override void Execute(FightUnit target)
    {
        if (target.CheckTargetAlive())
        {
            //当前有目标直接走过去
            target.changeMachineState(StateType.MoveToTarget);
        }else
        {
            //搜索目标
            if (target.TrySearchTarget())
            {
                target.FaceToTarget();

                if (target.CheckAttackRange())
                {
                    target.changeMachineState(StateType.Attacking);
                }
                else
                {
                    target.changeMachineState(StateType.MoveToTarget);
                }
            }
        }
    }

    public override void Exit(FightUnit target)
    {
    }
}
