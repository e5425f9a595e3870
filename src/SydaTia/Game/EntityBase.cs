/*
 * Holds an entity's components and forwards calls to them: adding a component hands it the entity,
 * Tick passes the frame time to each in the order added, and Dispose notifies each and then drops
 * them all.
 */
using System.Collections.Generic;

namespace SydaTia.Game
{
    /// <summary>
    /// An entity is its id and its components; EntityMgr sets the id and ticks it.
    /// </summary>
    public class EntityBase
    {
        private int m_EntityID;
        private List<BaseComponent> m_Components = new List<BaseComponent>();

        public int EntityID
        {
            get { return m_EntityID; }
            set { m_EntityID = value; }
        }

        public void AddComponent(BaseComponent component)
        {
            m_Components.Add(component);
            // The component is already in the list when it is initialized.
            component.InitComponent(this);
        }

        public void Tick(float deltaTime)
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                m_Components[i].Tick(deltaTime);
            }
        }

        public void Dispose()
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                m_Components[i].OnDestory();
            }
            m_Components.Clear();
        }
    }
}
