/*
 * UpgradeHandler variant that exposes a float effect value and a BigInteger price through
 * read-only properties. Its calculations do nothing, and its button check and CalFreeLevelUp
 * always return false.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class BigIntUpgradeHandler : UpgradeHandler
    {
        protected float m_EffectValue;
        protected BigInteger m_UpdatePrice;

        public float effectValue
        {
            get { return m_EffectValue; }
        }

        public BigInteger updatePrice
        {
            get { return m_UpdatePrice; }
        }

        protected override void CalculateValue()
        {
            
        }

        protected override void CalculatePrice()
        {
            
        }

        /// <summary>
        /// Passes the state on to the base, which fires On_ActionUpdateValue and does not read the
        /// state.
        /// </summary>
        public override void FireValueUpdateEvent(ButtonState state = ButtonState.CostCoin)
        {
            base.FireValueUpdateEvent(state);
        }

        bool CalFreeLevelUp()
        {
            return false;
        }

        public override bool CheckBtnAvailiable()
        {
            return false;
        }
    }
}
