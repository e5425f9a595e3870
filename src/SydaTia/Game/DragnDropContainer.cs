using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The merge board: its slots, numbered by their place in m_Slots. A slot is empty while its
    /// item is null, so a slot is taken by putting an item in it and freed by clearing it.
    /// </summary>
    public class DragnDropContainer : MonoBehaviour
    {
        [SerializeField]
        private DragnDropSlot[] m_Slots;

        private Dictionary<int, DragnDropSlot> m_DictAllSlots = new Dictionary<int, DragnDropSlot>();

        public Dictionary<int, DragnDropSlot> dictAllSlots
        {
            get
            {
                return m_DictAllSlots;
            }
        }

        public bool isFull
        {
            get
            {
                return FindEmptySlot() == null;
            }
        }

        /// <summary>
        /// Numbers the slots 0..n-1 in array order and empties them.
        /// </summary>
        public void Init()
        {
            m_DictAllSlots.Clear();
            for (int i = 0; i < m_Slots.Length; i++)
            {
                m_Slots[i].id = i;
                m_Slots[i].item = null;
                m_DictAllSlots.Add(i, m_Slots[i]);
            }
        }

        /// <summary>
        /// The empty slot with the lowest id, or null when the board is full. The caller takes it
        /// by putting an item in it (DragnDropSlot.SetItem).
        /// </summary>
        public DragnDropSlot PopEmptySlot()
        {
            return FindEmptySlot();
        }

        /// <summary>
        /// Takes the given slot, which has just been filled from the save. The item in it already
        /// marks it used, so this only checks that it holds one.
        /// </summary>
        public void PopEmptySlot(DragnDropSlot slot)
        {
            if (slot != null && slot.item == null)
            {
                Ixberex.Log.w("Slot " + slot.id + " was taken without an item");
            }
        }

        private DragnDropSlot FindEmptySlot()
        {
            for (int i = 0; i < m_Slots.Length; i++)
            {
                if (m_Slots[i].item == null)
                {
                    return m_Slots[i];
                }
            }
            return null;
        }
    }
}
