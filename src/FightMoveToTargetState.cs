/*
 * Chase state. Each tick it searches for a target and attacks once the live target is in range.
 * Otherwise it turns and steps toward the target when movement is allowed, and it returns to
 * searching when the target is gone.
 */
using UnityEngine;

public class FightMoveToTargetState : State<FightUnit>
{
    public override void Enter(FightUnit target)
    {
        target.move();
    }

    public override void Execute(FightUnit target)
    {
        target.TrySearchTarget(); //搜索目标

        if (target.CheckTargetAlive())
        {
            if (target.CheckAttackRange())
            {
                target.changeMachineState(StateType.Attacking);
            }
            else
            {
                if(!target.BeAbleMove)//能否移动
                    return;
                target.FaceToTarget();
                target.MoveTowardsTarget();
            }
        }else
        {
            target.changeMachineState(StateType.SearchTargetState);
        }
       

    }

    public override void Exit(FightUnit target)
    {
    }

}
