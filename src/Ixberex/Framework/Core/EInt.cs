/*
 * Int and float values held XOR-masked with a per-value random key, so the stored fields differ
 * from the plain value in memory. The implicit conversions mask on construction and unmask on
 * every read.
 */
using System;
using System.Globalization;

namespace Ixberex
{
    public struct EInt
    {
        private int m_Key;
        private int m_Masked;

        public EInt(int value)
        {
            // OR-ing with 1 makes the key odd and therefore never zero; a zero key would leave the
            // value unmasked. default(EInt) has key and mask both 0 and reads as 0.
            m_Key = Random.Shared.Next() | 1;
            m_Masked = value ^ m_Key;
        }

        public static implicit operator EInt(int value)
        {
            return new EInt(value);
        }

        public static implicit operator int(EInt value)
        {
            return value.m_Masked ^ value.m_Key;
        }

        public override string ToString()
        {
            return ((int)this).ToString();
        }
    }

    public struct EFloat
    {
        private int m_Key;
        private int m_Masked;

        public EFloat(float value)
        {
            m_Key = Random.Shared.Next() | 1;
            // The float's bit pattern is masked as an int, so the round trip through float is
            // bit-exact, including NaN and -0.
            m_Masked = BitConverter.SingleToInt32Bits(value) ^ m_Key;
        }

        public static implicit operator EFloat(float value)
        {
            return new EFloat(value);
        }

        public static implicit operator float(EFloat value)
        {
            return BitConverter.Int32BitsToSingle(value.m_Masked ^ value.m_Key);
        }

        public override string ToString()
        {
            return ((float)this).ToString(CultureInfo.InvariantCulture);
        }
    }
}
