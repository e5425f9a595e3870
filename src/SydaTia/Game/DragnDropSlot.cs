using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// One place on the merge board; id is its index in the container.
    /// </summary>
    public class DragnDropSlot : MonoBehaviour
    {
        public int id;
        public DragnDropItem item;

        /// <summary>
        /// Puts the item here at the given level, or empties the slot when item is null.
        /// </summary>
        public void SetItem(DragnDropItem newItem, int lvlId)
        {
            item = newItem;
            if (newItem == null)
            {
                return;
            }

            newItem.transform.parent = transform;
            newItem.transform.localPosition = Vector3.zero;
            newItem.SetSlot(this);
            newItem.SetLevel(lvlId);
        }
    }
}
