/*
 * Base class for the components of an EntityBase: InitComponent stores the owner, and Start, Tick,
 * OnDestory and OnDrawGizmos are empty hooks that subclasses override.
 */
namespace SydaTia.Game
{
    public class BaseComponent
    {
        protected EntityBase m_Owner;

        public virtual void InitComponent(EntityBase owner)
        {
            m_Owner = owner;
        }

        public virtual void Start()
        {

        }

        public virtual void Tick(float deltaTime)
        {

        }

        public virtual void OnDestory()
        {

        }

        public virtual void OnDrawGizmos()
        {

        }
    }
}
