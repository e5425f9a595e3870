/*
 * Singleton linking the merge grid to saved game data. RegisterDragnDrop must be called before the
 * other grid methods, because it creates the item pool from the given prototype, initializes the
 * container and refills slots from saved data. New items, swaps and merges each write slot levels
 * into GameData, with -1 marking an empty slot.
 */
using System.Collections.Generic;
using System.Collections;
using Ixberex;
using UnityEngine;


namespace SydaTia.Game
{
    public class MergeMgr : TSingleton<MergeMgr>
    {
        Queue<int> m_QueGiftBox = new Queue<int>();
        private DragnDropContainer m_Container;
        private GameObjectPool m_Pool;
        int m_TimerAutoMerge = -1;

        public void Init()
        {
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.GamingPanel);
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.MainPanel);
        }

        public void RegisterDragnDrop(DragnDropContainer container,DragnDropItem item)
        {
            m_Pool = TMonoSingleton<GameObjectPoolMgr>.S.CreatePool(
                "mergeItemPool", item.gameObject, 30, 5);
            m_Container = container;
            m_Container.Init();

            LoadInitSlotData();
        }


        public bool isFull
        {
            get
            {
                return m_Container.isFull;
            }
        }

        public void GenNewItem(int lvlId = 1)
        {
            var slot = m_Container.PopEmptySlot();
            if(slot != null)
            {
                slot.SetItem( GenDragnDropItem() ,  lvlId);
                DataClassHandler<GameData>.data.SetSlotItemData(slot.id, lvlId);
            }
            else
            {
                Log.e("full");
            }
        }

        public void SwitchItemData(DragnDropSlot src , DragnDropSlot des)
        {
            // Writes each slot's current item id, or -1 for an empty slot, so it records whatever
            // the slots hold at the moment of the call.
            DataClassHandler<GameData>.data.SetSlotItemData(src.id,src.item == null ? -1 : src.item.itemId);
            DataClassHandler<GameData>.data.SetSlotItemData(des.id,des.item == null ? -1 :des.item.itemId);
        }

        public void MergeItemData( DragnDropSlot src , DragnDropSlot des )
        {
            DataClassHandler<GameData>.data.SetSlotItemData(src.id,-1);
            // The source slot is saved as empty, and the destination is saved as its current
            // itemId plus one, so 3 becomes 4.
            DataClassHandler<GameData>.data.SetSlotItemData(des.id,des.item.itemId+1);
        }

        void LoadInitSlotData()
        {
            foreach (var id in m_Container.dictAllSlots.Keys)
            {
                var slotItemDatas = DataClassHandler<GameData>.data.GetSlotItemDatas();
                if (slotItemDatas.ContainsKey(id))
                {
                    var slot = m_Container.dictAllSlots[id];
                    slot.SetItem(GenDragnDropItem(), slotItemDatas[id].lvlId);
                    // Passes the filled slot to PopEmptySlot, the same call GenNewItem uses to
                    // claim a free slot.
                    m_Container.PopEmptySlot(slot);
                }
            }
        }

        DragnDropItem GenDragnDropItem()
        {
            var obj = m_Pool.Allocate();
            if (obj != null)
            {
                obj.SetActive(true);
                return obj.GetComponent<DragnDropItem>();
            }

            // Returns null when the pool yields no object, and that null is what callers then pass
            // to SetItem.
            return null;
        }

        public void RecylePrefab(DragnDropItem item)
        {
            m_Pool.Recycle(item.gameObject);
        }
    }
}
