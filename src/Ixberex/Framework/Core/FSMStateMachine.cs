using System;
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// Small finite state machine. States are FSMState subclasses with Enter, Execute and Exit
    /// hooks, a factory builds them from integer ids, and the machine switches states by id and
    /// forwards per-frame updates to the current one. stateFactory must be assigned before the
    /// first switch.
    /// </summary>
    public abstract class FSMState<T>
    {
        public virtual void Enter(T owner)
        {
        }

        public virtual void Execute(T owner, float deltaTime)
        {
        }

        public virtual void Exit(T owner)
        {
        }
    }

    /// <summary>
    /// Makes states by id from registered creators; with alwaysNew each GetState makes a fresh state.
    /// </summary>
    public class FSMStateFactory<T>
    {
        private bool m_AlwaysNew;
        private Dictionary<int, Func<FSMState<T>>> m_Creators = new Dictionary<int, Func<FSMState<T>>>();
        private Dictionary<int, FSMState<T>> m_States = new Dictionary<int, FSMState<T>>();

        public FSMStateFactory(bool alwaysNew)
        {
            m_AlwaysNew = alwaysNew;
        }

        public void RegisterState(int id, Func<FSMState<T>> creator)
        {
            m_Creators[id] = creator;
            // Re-registering an id replaces its creator and drops the cached instance, so the next
            // GetState builds from the new creator.
            m_States.Remove(id);
        }

        public FSMState<T> GetState(int id)
        {
            FSMState<T> state;
            if (!m_AlwaysNew && m_States.TryGetValue(id, out state))
            {
                return state;
            }

            Func<FSMState<T>> creator;
            if (!m_Creators.TryGetValue(id, out creator))
            {
                // An unknown id gives null.
                return null;
            }

            state = creator();
            if (!m_AlwaysNew)
            {
                // Only cached when alwaysNew is false; otherwise each call returns a new state.
                m_States[id] = state;
            }
            return state;
        }
    }

    public class FSMStateMachine<T>
    {
        private T m_Owner;
        private FSMState<T> m_CurrentState;

        public FSMStateFactory<T> stateFactory;

        public FSMStateMachine(T owner)
        {
            m_Owner = owner;
        }

        public bool SetCurrentStateByID(int id)
        {
            FSMState<T> next = stateFactory == null ? null : stateFactory.GetState(id);
            // With no factory or no state for the id, the machine logs a warning, returns false
            // and leaves the current state without calling Exit.
            if (next == null)
            {
                Log.w("FSMStateMachine: no state " + id);
                return false;
            }

            // The old state exits before the new one enters. Switching to the current id on a
            // caching factory exits and re-enters the same instance.
            if (m_CurrentState != null)
            {
                m_CurrentState.Exit(m_Owner);
            }
            m_CurrentState = next;
            m_CurrentState.Enter(m_Owner);
            return true;
        }

        public void UpdateState(float deltaTime)
        {
            // Does nothing until a switch has succeeded.
            if (m_CurrentState != null)
            {
                m_CurrentState.Execute(m_Owner, deltaTime);
            }
        }
    }
}
