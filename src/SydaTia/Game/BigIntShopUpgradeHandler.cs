/*
 * UpgradeHandler variant that exposes a float effect value and a BigInteger price through
 * read-only properties. Its calculations do nothing, and its button check always reports the
 * button as unavailable.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class BigIntShopUpgradeHandler : UpgradeHandler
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

        public override bool CheckBtnAvailiable()
        {
            return false;
        }
    }
}
