using System;
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// Makes states by id from registered creators. With alwaysNew each GetState makes a fresh state;
    /// otherwise one state per id is kept.
    /// </summary>
    public class FSMStateFactory<T>
    {
        private readonly bool m_AlwaysNew;
        private readonly Dictionary<int, Func<FSMState<T>>> m_Creators = new Dictionary<int, Func<FSMState<T>>>();
        private readonly Dictionary<int, FSMState<T>> m_States = new Dictionary<int, FSMState<T>>();

        public FSMStateFactory(bool alwaysNew)
        {
            m_AlwaysNew = alwaysNew;
        }

        public void RegisterState(int id, Func<FSMState<T>> creator)
        {
            m_Creators[id] = creator;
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
                return null;
            }

            state = creator();
            if (!m_AlwaysNew)
            {
                m_States[id] = state;
            }

            return state;
        }
    }
}
