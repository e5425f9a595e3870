using System;

namespace Ixberex
{
    /// <summary>
    /// An int kept XOR-ed with a per-value random key in memory, so memory scanners don't find it.
    /// default(EInt) is 0. Converts to and from int.
    /// </summary>
    public struct EInt : IEquatable<EInt>
    {
        private int m_Key;
        private int m_Masked;

        public EInt(int value)
        {
            m_Key = ObfuscateKey.Next();
            m_Masked = value ^ m_Key;
        }

        public int value
        {
            get { return m_Masked ^ m_Key; }
        }

        public static implicit operator EInt(int value)
        {
            return new EInt(value);
        }

        public static implicit operator int(EInt value)
        {
            return value.value;
        }

        public bool Equals(EInt other)
        {
            return value == other.value;
        }

        public override bool Equals(object obj)
        {
            return obj is EInt && Equals((EInt)obj);
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    /// <summary>
    /// Keys for EInt and EFloat (never 0).
    /// </summary>
    internal static class ObfuscateKey
    {
        private static uint m_State = (uint)Environment.TickCount | 1u;

        public static int Next()
        {
            // xorshift32
            uint x = m_State;
            x ^= x << 13;
            x ^= x >> 17;
            x ^= x << 5;
            m_State = x;
            return (int)(x | 1u);
        }
    }
}
