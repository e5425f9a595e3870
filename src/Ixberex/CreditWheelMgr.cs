/*
 * Picks a wheel entry index at random, weighted by the weight of its table row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    public class CreditWheelMgr : TSingleton<CreditWheelMgr>
    {
        private List<int> m_LstWeights;

        public void Init()
        {

        }

        public int GetRandomTarId()
        {
            // Running totals are built once on the first call and then cached. Weights 3, 5, 2
            // give totals 3, 8, 10, and a draw of 7 returns index 1 because 7 < 8; a draw not
            // below every total returns 0.
            if (m_LstWeights == null)
            {
                int total = 0;
                m_LstWeights = new List<int>();
                for(int i = 0; i < SydaTia.Game.TDCreditWheelTable.count; i ++)
                {
                    total += SydaTia.Game.TDCreditWheelTable.dataList[i].weight;
                    m_LstWeights.Add(total);
                }
            }

            int random = RandomHelper.Range(0, m_LstWeights[m_LstWeights.Count - 1]);
            for (int i = 0; i < m_LstWeights.Count; i++)
            {
                if(random < m_LstWeights[i])
                    return i;
            }

            return 0;
        }

    }

}
