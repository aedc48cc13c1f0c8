/*
 * A state machine that maps StateEnum values to StateBase instances and calls their OnStateIn,
 * OnStateUpdate and OnStateOut hooks. States are added first; InitState picks the starting state
 * without entering it, and MachineStart enters it once. MachineUpdate forwards updates only after
 * that start. SetState exits the current state, records its enum for BackToLastState, and enters
 * the new one, starting the machine if needed. MachineStop exits the current state and halts
 * updates until the machine is started again.
 */
using System.Collections.Generic;
using UnityEngine;
namespace SydaTia.Game
{
    public class StateMachineBase
    {
        protected StateBase m_CurrentState;
        protected StateEnum m_LastStateEnum;
        protected Dictionary<StateEnum, StateBase> m_StateMap = new Dictionary<StateEnum, StateBase>();
        protected StateEntity m_Entity;
        protected bool m_IsStart;
        public StateMachineBase(StateEntity entity)
        {
            m_Entity = entity;
        }
        public virtual StateEnum GetCurrentState
        {
            get
            {
                if (m_CurrentState == null)
                {
                    return StateEnum.None;
                }
                else
                {
                    return m_CurrentState.StateEnum;
                }
            }
        }
        public void AddState(StateEnum stateEnum, StateBase state)
        {
            // Dictionary.Add throws on a duplicate key, so each enum can be added only once.
            m_StateMap.Add(stateEnum, state);
        }
        public void InitState(StateEnum stateEnum)
        {
            // An unknown enum is ignored, and OnStateIn is not called here in either case.
            if (m_StateMap.ContainsKey(stateEnum))
            {
                m_CurrentState = m_StateMap[stateEnum];
            }
        }
        public void MachineStart()
        {
            if (!m_IsStart && m_CurrentState != null)
            {
                m_IsStart = true;
                // m_IsStart prevents entering twice. After MachineStop, MachineStart enters the
                // same current state again.
                m_CurrentState.OnStateIn();
            }
        }
        public void MachineUpdate()
        {
            if (m_IsStart && m_CurrentState != null)
            {
                m_CurrentState.OnStateUpdate();
            }
        }
        public void MachineStop()
        {
            if (m_IsStart && m_CurrentState != null)
            {
                m_IsStart = false;
                m_CurrentState.OnStateOut();
            }
        }
        public virtual void SetState(StateEnum stateEnum)
        {
            if (m_CurrentState != null)
            {
                m_CurrentState.OnStateOut();
                m_LastStateEnum = m_CurrentState.StateEnum;
            }
            // None clears the current state after it has been exited, and updates then do nothing.
            if (stateEnum == StateEnum.None)
            {
                m_CurrentState = null;
                return;
            }
            if (m_StateMap.ContainsKey(stateEnum))
            {
                // Switching states starts a machine that was never started, so MachineUpdate works
                // afterwards without MachineStart.
                if (!m_IsStart)
                {
                    m_IsStart = true;
                }
                m_CurrentState = m_StateMap[stateEnum];
                m_CurrentState.OnStateIn();
            }
            else
            {
                // For an unknown enum, the old state has already received OnStateOut but remains
                // current.
                Debug.LogWarning("not contain " + stateEnum);
            }
        }
        public virtual void BackToLastState()
        {
            // Until a switch has recorded a state, this holds default(StateEnum).
            SetState(m_LastStateEnum);
        }
    }
}
