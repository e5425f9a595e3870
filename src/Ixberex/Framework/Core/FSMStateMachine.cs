namespace Ixberex
{
    /// <summary>
    /// Runs one current state for its owner: SetCurrentStateByID exits the old state and enters the
    /// new one; UpdateState executes the current one.
    /// </summary>
    public class FSMStateMachine<T>
    {
        private readonly T m_Owner;
        private FSMState<T> m_CurrentState;

        public FSMStateFactory<T> stateFactory;

        public FSMStateMachine(T owner)
        {
            m_Owner = owner;
        }

        public bool SetCurrentStateByID(int id)
        {
            FSMState<T> next = stateFactory == null ? null : stateFactory.GetState(id);
            if (next == null)
            {
                Log.w("FSMStateMachine: no state " + id);
                return false;
            }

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
            if (m_CurrentState != null)
            {
                m_CurrentState.Execute(m_Owner, deltaTime);
            }
        }
    }
}
