/*
 * Saved state of one slot, its index and level id; SetData overwrites both and marks the item
 * dirty.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class SlotItemData : DataDirtyHandler
    {
        public int slotIndex;
        public int lvlId;

        public void SetData(int index, int lvl)
        {
            lvlId = lvl;
            slotIndex = index;

            SetDataDirty();
        }
    }
}
