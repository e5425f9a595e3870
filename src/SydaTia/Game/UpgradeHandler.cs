/*
 * Purchase logic for one upgrade item, tied to its table row and saved UpgradeItemData. Price and
 * Value recompute on every read through the virtual CalculatePrice and CalculateValue, and the
 * price is kept as a decimal string. ProcessClickAction charges the price in coins and, on
 * success, plays a sound and asks MergeMgr for a new item of this id. The actions tell listeners
 * when value or price change.
 */
using System;
using System.Diagnostics;

using Ixberex;

using Debug = UnityEngine.Debug;

namespace SydaTia.Game
{
    /// <summary>
    /// 升级购买 Button Handler
    /// </summary>
    public class UpgradeHandler
    {
        protected TDUpgradeItem m_Conf;
        protected UpgradeItemData m_Data;

        //增加值
        protected float m_Value;

        public Action On_ActionUpdateValue;
        public Action On_ActionUpdatePrice;
        public Action<int> On_ActionUpdateLevel;

        public void SetData(TDUpgradeItem conf, UpgradeItemData data)
        {
            // Through this registration, a ForceUpdatePrice event recalculates the price and
            // notifies the price listeners.
            TSingleton<EventSystem>.S.Register<EventID>(EventID.ForceUpdatePrice, ForceUpdatePrice);
            m_Data = data;
            m_Conf = conf;

            CalculatePrice();
            CalculateValue();
        }

        void ForceUpdatePrice(int key, params object[] para)
        {
            CalculatePrice();

            if (On_ActionUpdatePrice != null)
                On_ActionUpdatePrice();
        }

        /// <summary>
        /// The base CalculatePrice sets "0", so Price is zero unless a subclass overrides it.
        /// </summary>
        protected string m_Price = "0";
        public BigInteger Price
        {
            get
            {
                CalculatePrice();
                return new BigInteger(m_Price);
            }
        }

        public float Value
        {
            get
            {
                CalculateValue();
                return m_Value;
            }
        }

        public virtual void FireValueUpdateEvent(ButtonState state = ButtonState.CostCoin)
        {
            if (On_ActionUpdateValue != null)
            {
                On_ActionUpdateValue();
            }
        }

        public void FirePriceUpdateEvent()
        {
            if (On_ActionUpdatePrice != null)
            {
                // The price is recalculated only when there is a listener to tell.
                CalculatePrice();
                On_ActionUpdatePrice();
            }
        }

        public UpgradeItemData data
        {
            get { return m_Data; }
        }

        public FailClickState ProcessClickAction(ButtonState state)
        {
            // The availability check runs before AddCoins, so coins are charged only for an
            // available button, and AddCoins with the negated price must report success. Any state
            // other than CostCoin skips the charge.
            if (state == ButtonState.CostCoin && CheckBtnAvailiable() && PlayerInfoMgr.AddCoins(-Price))
            {
                TMonoSingleton<AudioMgr>.S.PlaySound("buy");
                ClickButton(state);
                return FailClickState.None;
            }
            else if (!CheckBtnAvailiable())
            {
                return FailClickState.NotEnoughGrid;
            }
            else
            {
                return FailClickState.NotEnoughMoney;
            }
        }

        public virtual void ClickButton(ButtonState state = ButtonState.CostCoin)
        {
            // The base action creates a new merge item for this upgrade id; subclasses can
            // override it.
            TSingleton<MergeMgr>.S.GenNewItem(m_Data.id);
        }

        protected virtual void CalculateValue()
        {
        }

        protected virtual void CalculatePrice()
        {
            m_Price = "0";
        }

        public virtual bool CheckBtnAvailiable()
        {
            return true;
        }
    }
}
