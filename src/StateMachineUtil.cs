/*
 * Builds a hero's state table: eight fixed states plus extra states named in extendStates, created
 * by reflection.
 */
using System;
using System.Collections.Generic;
public class StateMachineUtil  {
	public static Dictionary<StateType,State<FightUnit>> GenerateHeroStateList(List<string> extendStates)
	{
		Dictionary<StateType,State<FightUnit>> stateList = new Dictionary<StateType,State<FightUnit>>();
		stateList.Add(StateType.MoveToTarget, new FightMoveToTargetState());
		stateList.Add(StateType.SearchTargetState, new FightSearchTargetState());
        stateList.Add(StateType.Hurt, new FightHurtState());
        stateList.Add(StateType.Win, new FightWinState());
		stateList.Add(StateType.Attacking,new FightAttackingState());
        stateList.Add(StateType.Dead, new FightDeadState());
        stateList.Add(StateType.Yunxuan, new FightXuanYunState());
        stateList.Add(StateType.NoActions, new FightNoActionState());

        if (extendStates != null)
        {
            foreach (var a in extendStates)
            {
                // An entry such as "Foo" needs a class FightFooState that Type.GetType can find
                // and a StateType member Foo. Otherwise CreateInstance or Enum.Parse throws. A
                // name already used as a key makes Dictionary.Add throw.
                Type type = Type.GetType("Fight" + a + "State");
                var state = Activator.CreateInstance(type) as State<FightUnit>;
                stateList.Add((StateType)Enum.Parse(typeof(StateType), a), state);
            }
        }
		return stateList;
    }
}
