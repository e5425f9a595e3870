namespace Ixberex
{
    /// <summary>
    /// A state of an FSMStateMachine; the owner is passed to every call.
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
}
