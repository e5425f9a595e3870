/*
 * Gives static access to the player's saved GameData for coins, upgrade items and slot income. An
 * instance must be constructed first, because its constructor loads the data and turns on
 * auto-save. GameplayMgr does this at start-up and then calls AddProfit every second.
 */
using System;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class PlayerInfoMgr : DataClassHandler<GameData>
    {


        public static EventSystem itemEventSystem = new EventSystem();

        public static DataDirtyRecorder dataDirtyRecorder = new DataDirtyRecorder();


        public PlayerInfoMgr() : base()
        {
            Load();
            EnableAutoSave();
        }



        public static BigInteger playerCoins
        {
            get
            {
                return DataClassHandler<GameData>.data.GetGoldCount();
            }
        }


        public static bool AddCoins(BigInteger count)
        {
            if (count < 0)
            {
                // Example: with 50 coins, a change of -80 returns false and leaves the balance
                // unchanged.
                if (playerCoins + count < 0)
                {
                    return false;
                }

                m_Data.AddGoldCount(count);
            }
            else
            {
                TMonoSingleton<AudioMgr>.S.PlaySound("coin_1");
                m_Data.AddGoldCount(count);
            }

            // The flag is true only for gains; spending and a zero amount send false.
            TSingleton<EventSystem>.S.Send<EventID>(EventID.OnCoinsAdd,count > 0);
            return true;
        }

        public static bool AddDiamond(int count)
        {
            return true;
        }

        public static int GetCurrentID()
        {
            // Sorts the stored list in place, highest sortRatio first. The list must not be empty.
            data.lstUpgradeItemDatas.Sort(Compartor);
            return data.lstUpgradeItemDatas[0].id;
        }

        static int Compartor(UpgradeItemData x, UpgradeItemData y)
        {
            return y.sortRatio - x.sortRatio;
        }

        public static UpgradeItemData GetItemData(int id)
        {
            return data.GetUpgradeItemDatas()[id];
        }

        public static BigInteger CalALlInCome()
        {
            BigInteger inc = 0;
            data.lstSlotItems.ForEach((p) => {
                if (p.lvlId != 0)
                {
                    inc += new BigInteger( TDUpgradeItemTable.GetData(p.lvlId)?.profit );
                }
            });
            return inc;
        }

        public static void AddProfit()
        {
            AddCoins(CalALlInCome());
        }

    }

}
