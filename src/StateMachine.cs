/*
 * Generic finite state machine. Each State<T> has Enter, Execute and Exit hooks, and a
 * StateMachine looks states up by StateType in a dictionary supplied by its owner. SetCurrentState
 * starts the machine and OnUpdate runs the current state once per call. ChangeState exits the old
 * state before entering the new one and remembers the old one for RevertToPreviousState.
 */
using System.Collections.Generic;

public class State<T>
{
    /// <summary>
    /// Set to the owner just before each Enter, so code that runs later, such as a coroutine, can
    /// reach the owner.
    /// </summary>
    public T target;
    public virtual void Enter(T target)
    {

    }

    public virtual void Execute(T target)
    {

    }

    public virtual void Exit(T target)
    { 

    }
}

public class StateMachine<T>
{
    private T m_pOwner;
    private State<T> m_pCurrentState;
    private State<T> m_pPreviousState;

    private StateType m_pCurrentStateType;
    private StateType m_pPreviousStateType;
    Dictionary<StateType, State<T>> dictionary;

    public  StateMachine(T owner, Dictionary<StateType, State<T>> dictionary) 
    {
        m_pOwner = owner;
        m_pCurrentState = null;
        m_pPreviousState = null;
        this.dictionary = dictionary;
    }

    /// <summary>
    /// Enters the given state without exiting the current one or recording a previous state. An
    /// unknown type logs an error and changes nothing.
    /// </summary>
    public void SetCurrentState(StateType stateType)
    {
        if (!dictionary.ContainsKey(stateType))
        {
            UnityEngine.Debug.LogError("can't find this state");
            return;
        }

        m_pCurrentStateType = stateType;
        m_pCurrentState = dictionary[stateType];

        m_pCurrentState.target = m_pOwner;
        m_pCurrentState.Enter(m_pOwner);
    }

    public void OnUpdate()
    {
        if (m_pCurrentState != null)
        {
            m_pCurrentState.Execute(m_pOwner);
        }
    }

    /// <summary>
    /// Unknown types and the current type are ignored, so asking for the current state never
    /// re-enters it. A current state must already be set, because its Exit is called.
    /// </summary>
    public void ChangeState(StateType stateType)
    {
        if (!dictionary.ContainsKey(stateType))
        {
            return;
        }

        if (m_pCurrentStateType == stateType)
        {
            return;
        }
          
        m_pCurrentState.Exit(m_pOwner);

        m_pPreviousStateType = m_pCurrentStateType;
        m_pPreviousState = m_pCurrentState;

        m_pCurrentStateType = stateType;
        m_pCurrentState = dictionary[m_pCurrentStateType];

        m_pCurrentState.target = m_pOwner;
        m_pCurrentState.Enter(m_pOwner);
    }

    /// <summary>
    /// Goes through ChangeState, so the state being left becomes the new previous one; two calls in
    /// a row return to the starting state.
    /// </summary>
    public void RevertToPreviousState()
    {
        ChangeState(m_pPreviousStateType);
    }


    public StateType GetCurrentStateType()
    {
        return m_pCurrentStateType;
    }

    public StateType PreviousStateType()
    {
        return m_pPreviousStateType;
    }

    public State<T> CurrentState()
    {
        return m_pCurrentState;
    }

    public State<T> PreviousState()
    {
        return m_pPreviousState;
    }
    /// <summary>
    /// Adds to the dictionary given to the constructor; a type already present keeps its existing
    /// state.
    /// </summary>
    public void AddState(StateType stateType,State<T> state)
    {
        if(!dictionary.ContainsKey(stateType))
        dictionary.Add(stateType,state);
    }
}
