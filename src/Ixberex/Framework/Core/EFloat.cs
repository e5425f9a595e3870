using System;
using System.Globalization;

namespace Ixberex
{
    /// <summary>
    /// A float kept as its bits XOR-ed with a per-value random key in memory. default(EFloat) is 0.
    /// Converts to and from float.
    /// </summary>
    public struct EFloat : IEquatable<EFloat>
    {
        private int m_Key;
        private int m_Masked;

        public EFloat(float value)
        {
            m_Key = ObfuscateKey.Next();
            m_Masked = BitConverter.SingleToInt32Bits(value) ^ m_Key;
        }

        public float value
        {
            get { return BitConverter.Int32BitsToSingle(m_Masked ^ m_Key); }
        }

        public static implicit operator EFloat(float value)
        {
            return new EFloat(value);
        }

        public static implicit operator float(EFloat value)
        {
            return value.value;
        }

        public bool Equals(EFloat other)
        {
            return value.Equals(other.value);
        }

        public override bool Equals(object obj)
        {
            return obj is EFloat && Equals((EFloat)obj);
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
