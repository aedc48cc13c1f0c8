// Stand-in for the Ixberex framework (in-house): the finite state machine (FSMState, FSMStateFactory, FSMStateMachine).
using System;
using System.Collections.Generic;

namespace Ixberex
{
    public class FSMState<T>
    {
        public virtual void Enter(T handler)
        {
        }

        public virtual void Exit(T handler)
        {
        }

        public virtual void Execute(T handler, float dt)
        {
        }
    }

    // States registered by id (an enum or int); the registered instance is the one handed out.
    public class FSMStateFactory<T>
    {
        private readonly Dictionary<int, FSMState<T>> m_States = new Dictionary<int, FSMState<T>>();

        public FSMStateFactory(bool alwaysCreate)
        {
        }

        protected void RegisterState<K>(K id, FSMState<T> state)
        {
            m_States[Convert.ToInt32(id)] = state;
        }

        public FSMState<T> GetState<K>(K id)
        {
            FSMState<T> state;
            return m_States.TryGetValue(Convert.ToInt32(id), out state) ? state : null;
        }
    }

    public class FSMStateMachine<T>
    {
        private readonly T m_Handler;

        public FSMStateMachine(T handler)
        {
            m_Handler = handler;
        }

        public FSMStateFactory<T> stateFactory { get; set; }

        public FSMState<T> currentState { get; private set; }

        // Exits the current state and enters the new one; asking for the current state again does
        // nothing unless forced.
        public void SetCurrentStateByID<K>(K id, bool force = false)
        {
            FSMState<T> next = stateFactory.GetState(id);
            if (next == null)
            {
                Log.e("FSM state not found: " + id);
                return;
            }
            if (next == currentState && !force)
            {
                return;
            }
            if (currentState != null)
            {
                currentState.Exit(m_Handler);
            }
            currentState = next;
            next.Enter(m_Handler);
        }

        public void UpdateState(float dt)
        {
            if (currentState != null)
            {
                currentState.Execute(m_Handler, dt);
            }
        }
    }
}
