/*
 * Persistent player data: coins, slot items and upgrade items. Coins are saved as a decimal string
 * and held as a BigInteger at runtime. The saved lists are the source, and the dictionaries keyed
 * by slot index and upgrade id are built lazily from them, so each change must update both. After
 * a load the coin string is parsed and each upgrade-table row gets an entry if it has none.
 * Changes mark the data dirty through the recorder taken from PlayerInfoMgr.
 */
using Ixberex;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    public class GameData : IDataClass
    {
        private const string DEFAULT_COINS = "1000";

        /// <summary>
        /// Saved form of the coin count; it is parsed into m_Coins on load and rewritten by each
        /// AddGoldCount.
        /// </summary>
        public string strCoins = DEFAULT_COINS;
        public EInt playedDays = 0;
        public string lastPlayTimeString = "0";

        private BigInteger m_Coins;

        public List<SlotItemData> lstSlotItems;
        private Dictionary<int, SlotItemData> m_DictSlotItems;

        public List<UpgradeItemData> lstUpgradeItemDatas;
        private Dictionary<int, UpgradeItemData> m_DicUpgradeItems;

        public GameData()
        {
            this.SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
        }

        public override void InitWithEmptyData()
        {
            Log.w("InitWithEmptyData");

            // A fresh save, and a reset, start with the default 1000 coins.
            strCoins = DEFAULT_COINS;
            m_Coins = new BigInteger(strCoins);
            lstSlotItems = new List<SlotItemData>();
            m_DictSlotItems = new Dictionary<int, SlotItemData>();
            lstUpgradeItemDatas = new List<UpgradeItemData>();
            m_DicUpgradeItems = new Dictionary<int, UpgradeItemData>();
        }

        public override void OnDataLoadFinish()
        {
            // m_Coins is not saved, so it has to be rebuilt here before GetGoldCount or
            // AddGoldCount is used.
            m_Coins = new BigInteger(strCoins);

            Debug.Log(this.lstSlotItems?.Count ?? 0);
            // The first SetUpgradeItemData call builds the upgrade map, which binds every saved
            // item to its table row; then the rows missing from the save are added.
            TDUpgradeItemTable.dataList.ForEach(p =>
            {
                SetUpgradeItemData(p.id, 1);
            });
        }

        public void ResetData()
        {
            InitWithEmptyData();
        }

        /// <summary>
        /// Builds the map once, while it is still null: each saved item gets the recorder and is
        /// keyed by slotIndex. Two saved items with the same slotIndex make Add throw.
        /// </summary>
        public Dictionary<int, SlotItemData> GetSlotItemDatas()
        {
            if (m_DictSlotItems == null)
            {
                m_DictSlotItems = new Dictionary<int, SlotItemData>();
                if (lstSlotItems == null)
                {
                    lstSlotItems = new List<SlotItemData>();
                }

                lstSlotItems.ForEach(p =>
                {
                    p.SetDirtyRecorder(m_Recorder);
                    m_DictSlotItems.Add(p.slotIndex, p);
                });
            }

            return m_DictSlotItems;
        }

        /// <summary>
        /// A negative lvlId deletes the slot's entry, or does nothing if the slot has none.
        /// Otherwise an existing entry is updated in place, and a missing one is added to both the
        /// list and the map. Example: (3, 5) creates slot 3 with level id 5, and (3, -1) then
        /// deletes it.
        /// </summary>
        public void SetSlotItemData(int index, int lvlId)
        {
            if (lvlId < 0 && GetSlotItemDatas().ContainsKey(index))
            {
                lstSlotItems.Remove(m_DictSlotItems[index]);
                m_DictSlotItems.Remove(index);
                SetDataDirty();

                return;
            }
            if (lvlId < 0)
            {
                return;
            }

            if (GetSlotItemDatas().ContainsKey(index))
            {
                // This returns before SetDataDirty because the item's own SetData marks it dirty.
                m_DictSlotItems[index].SetData(index, lvlId);
                return;
            }
            else
            {
                SlotItemData data = new SlotItemData();
                data.SetData(index, lvlId);
                m_DictSlotItems.Add(data.slotIndex, data);
                lstSlotItems.Add(data);
            }

            SetDataDirty();
        }


        public void AddGoldCount(BigInteger count)
        {
            // A negative count spends coins; the string is refreshed so that the saved value
            // matches.
            m_Coins += count;
            strCoins = m_Coins.ToString();
            SetDataDirty();
        }

        public BigInteger GetGoldCount()
        {
            return m_Coins;
        }

        /// <summary>
        /// Built once, like the slot map. Binding each saved item to its table row also creates its
        /// UpgradeHandler and price. An id with no table row is still added, but without a handler.
        /// </summary>
        public Dictionary<int, UpgradeItemData> GetUpgradeItemDatas()
        {
            if (m_DicUpgradeItems == null)
            {
                m_DicUpgradeItems = new Dictionary<int, UpgradeItemData>();
                if (lstUpgradeItemDatas == null)
                {
                    lstUpgradeItemDatas = new List<UpgradeItemData>();
                }

                lstUpgradeItemDatas.ForEach(data =>
                {
                    data.SetDirtyRecorder(m_Recorder);
                    data.BindConf(false);
                    m_DicUpgradeItems.Add(data.id, data);
                });
            }

            return m_DicUpgradeItems;
        }

        public void SetUpgradeItemData(int id, int lvl = 1)
        {
            // Only creates missing entries; an existing entry keeps its level. A new entry starts
            // at level 0, under the table row's id.
            if (!GetUpgradeItemDatas().ContainsKey(id))
            {
                var data = new UpgradeItemData();
                data.id = id;

                data.level = 0;
                data.BindConf(true);
                this.lstUpgradeItemDatas.Add(data);
                this.m_DicUpgradeItems.Add(id, data);
            }
        }
    }
}
