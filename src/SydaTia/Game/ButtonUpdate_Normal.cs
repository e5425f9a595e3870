/*
 * Redraws an upgrade button's price: a negative handler price shows the localized "Max" text, and
 * any other price is shortened by BigIntToShortHelper.
 */
using UnityEngine;
using UnityEngine.UI;

using Ixberex;

namespace SydaTia.Game
{
    public class ButtonUpdate_Normal : ButtonUpdater
    {
        UpgradeHandler m_Handler;
        //这个家伙正常情况下面的作用不过也就是用来刷新UI  
        public override void UpdateButtonUI(UpgradeButton button, UpgradeHandler handler)
        {
            base.UpdateButtonUI(button, handler);
            m_Handler = handler;
            if (button.m_TxtPrice != null)
            {
                // Price recalculates on each read, so this line computes it twice.
                button.m_TxtPrice.text = handler.Price < 0 ? TDLanguageTable.Get("Max") : BigIntToShortHelper.BigToShortString(handler.Price, "", BigIntToShortHelper.ShortType.ShortLine);
            }
        }
    }
}
