/*
 * Saved level of one upgrade item. At runtime it is bound to its table row and to an
 * UpgradeHandler that supplies its price. BindConf must run before the price is used, and the
 * price is cached as a string and refreshed when the level rises.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class UpgradeItemData : DataDirtyHandler
    {
        public int id;
        public int level;
        string m_StrPrice = "0";
        public int sortRatio
        {
            get
            {
                // The price is divided by 2 for each level above 1. Example: price 100 at level 3
                // has divisor 4 and gives 25. At level 0, Pow gives 0.5, the cast makes it 0, and
                // -1 is returned.
                var divisor = (int)Mathf.Pow(2, level - 1);

                if (divisor == 0)
                    return -1;
                else
                    return BigInteger.ToInt16(BigInteger.ToInt16(GetIntPrice()) / divisor);
            }
        }
        TDUpgradeItem m_Conf;
        UpgradeHandler m_Handler;

        public void BindConf(bool newPlayer)
        {
            this.SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);

            m_Conf = TDUpgradeItemTable.GetData(id);
            if (m_Conf == null)
            {
                Log.e("Invalid UpgradeItem:" + id);
                return;
            }

            if (level < 0) //防止出现数据错误导致无法得到相关数据  
                level = 0;

            m_Handler = new UpgradeHandler();
            m_Handler.SetData(m_Conf, this);

            CalculatePrice();
        }

        public UpgradeHandler GetHandler()
        {
            return m_Handler;
        }

        public TDUpgradeItem GetData()
        {
            return m_Conf;
        }

        public void AddItemLevel(int num)
        {
            // Only an item already at level 1 or higher gains levels, and new entries start at 0.
            if (this.level <= 0)
                return;

            level += num;
            CalculatePrice();
            SetDataDirty();
        }

        public BigInteger GetIntPrice()
        {
            return new BigInteger(m_StrPrice);
        }

        void CalculatePrice()
        {
            // Reads the handler's Price, so the handler that BindConf creates must already exist.
            m_StrPrice = m_Handler.Price.ToString();
        }
    }
}
