/*
 * Entity component that owns a finite state machine for its EntityBase; InitComponent creates the
 * machine and each Tick advances it by the elapsed time.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class EntityFSMCompo : BaseComponent
    {
        protected FSMStateMachine<EntityBase> m_FSMEntity;
        public FSMStateMachine<EntityBase> fsmMachine { get { return m_FSMEntity; } }

        public override void InitComponent(EntityBase owner)
        {
            base.InitComponent(owner);

            m_FSMEntity = new FSMStateMachine<EntityBase>(m_Owner);
            m_FSMEntity.stateFactory = new FSMStateFactory<EntityBase>(false);
        }

        public override void Tick(float deltaTime)
        {
            // A Tick before InitComponent does nothing, because the machine is still null.
            if (m_FSMEntity != null)
            {
                m_FSMEntity.UpdateState(deltaTime);
            }
        }
    }
}
