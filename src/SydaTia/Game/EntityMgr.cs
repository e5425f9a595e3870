/*
 * Singleton registry of entities. Registering assigns an id counting up from 0 and adds the entity
 * to the tick list, unregistering removes and disposes it, and Tick passes the frame delta to each
 * entity in registration order.
 */
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    public class EntityMgr : TSingleton<EntityMgr>
    {
        List<EntityBase> _entities = new List<EntityBase>();

        private int _nCounter;

        public void RegisterEntity(EntityBase entity)
        {
            entity.EntityID = _nCounter++;
            _entities.Add(entity);
        }

        public void UnRegisterEntity(EntityBase entity)
        {
            _entities.Remove(entity);
            entity.Dispose();
        }

        public void Tick(float fDeltaTime)
        {
            for (int i = 0; i < _entities.Count; i++)
            {
                _entities[i].Tick(fDeltaTime);
            }
        }

    }
}
