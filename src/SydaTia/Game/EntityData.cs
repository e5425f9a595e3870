/*
 * Base data holder that keeps a reference to its owning EntityBase for subclasses.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class EntityData
    {
        protected EntityBase m_Owner;
        public EntityData(EntityBase owner)
        {
            m_Owner = owner;
        }
    }
}
