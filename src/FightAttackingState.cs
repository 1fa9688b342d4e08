/*
 * Attack state. Each tick, while the unit is able to fight, it starts an attack when it can and
 * its target is valid and in range; otherwise it falls back to searching. Leaving the state ends
 * the current attack action.
 */
using UnityEngine;


public class FightAttackingState : State<FightUnit>
{
    public override void Enter(FightUnit target)
    {
        target.idle();
    }

    public override void Execute(FightUnit target)
    {
        if(!target.BeAbleFight)//Buff状态是否在战斗 :用于当Buff结束时
        {
            return;
        }
        if (target.canAttack())
        {
            

            if (target.CheckAttackTarget() && target.CheckAttackRange())
            {
                target.StartAttackAction();
            }
            else
            {
                // The target is cleared only on this path, so the search state looks for a new
                // one.
                target.targetUnit = null;
                target.changeMachineState(StateType.SearchTargetState);
            }

        }else
        {
            // While canAttack is false, the unit stays in this state unless it is not mid-attack
            // and its kept target is out of range.
            if (!target.IsAttacking() && target.targetUnit != null && !target.CheckAttackRange())
            {
                target.changeMachineState(StateType.SearchTargetState);
            }
        }
    }

    public override void Exit(FightUnit target)
    {
        target.CurrentAttackAction.EndAttack();
    }
}
