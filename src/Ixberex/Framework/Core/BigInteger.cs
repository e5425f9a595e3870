/*
 * Reference-type wrapper over System.Numerics.BigInteger. It parses leniently from text, converts
 * implicitly from long, and supports arithmetic and comparison. A null operand counts as zero
 * everywhere except in equality, where null equals only null.
 */
using System;
using System.Globalization;
using NumBigInteger = System.Numerics.BigInteger;

namespace Ixberex
{
    public class BigInteger
    {
        private readonly NumBigInteger m_Value;

        public BigInteger(string value)
        {
            m_Value = Parse(value);
        }

        public BigInteger(long value)
        {
            m_Value = value;
        }

        private BigInteger(NumBigInteger value)
        {
            m_Value = value;
        }

        /// <summary>
        /// Blank text gives zero. Integer text is parsed with the invariant culture. Other numeric
        /// text is truncated toward zero, so "-7.9" becomes -7. NaN, infinity and anything
        /// unparseable give zero, and unparseable text also logs a warning.
        /// </summary>
        static NumBigInteger Parse(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return NumBigInteger.Zero;
            }

            value = value.Trim();
            NumBigInteger result;
            if (NumBigInteger.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }

            // "12.5" or "1E+20": the whole part.
            double d;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d)
                && !double.IsNaN(d) && !double.IsInfinity(d))
            {
                return new NumBigInteger(Math.Truncate(d));
            }

            Log.w("BigInteger: not a number: " + value);
            return NumBigInteger.Zero;
        }

        /// <summary>
        /// Maps null to zero, so arithmetic and ordering never throw on a null operand.
        /// </summary>
        static NumBigInteger V(BigInteger a)
        {
            return ReferenceEquals(a, null) ? NumBigInteger.Zero : a.m_Value;
        }

        /// <summary>
        /// Clamps instead of overflowing: 40000 gives 32767 and -40000 gives -32768.
        /// </summary>
        public static short ToInt16(BigInteger value)
        {
            NumBigInteger v = V(value);
            if (v > short.MaxValue)
            {
                return short.MaxValue;
            }

            if (v < short.MinValue)
            {
                return short.MinValue;
            }

            return (short)v;
        }

        public static implicit operator BigInteger(long value)
        {
            return new BigInteger(value);
        }

        public static BigInteger operator +(BigInteger a, BigInteger b)
        {
            return new BigInteger(V(a) + V(b));
        }

        public static BigInteger operator -(BigInteger a, BigInteger b)
        {
            return new BigInteger(V(a) - V(b));
        }

        public static BigInteger operator -(BigInteger a)
        {
            return new BigInteger(-V(a));
        }

        public static bool operator <(BigInteger a, BigInteger b)
        {
            return V(a) < V(b);
        }

        public static bool operator >(BigInteger a, BigInteger b)
        {
            return V(a) > V(b);
        }

        public static bool operator <=(BigInteger a, BigInteger b)
        {
            return V(a) <= V(b);
        }

        public static bool operator >=(BigInteger a, BigInteger b)
        {
            return V(a) >= V(b);
        }

        public static bool operator ==(BigInteger a, BigInteger b)
        {
            // Unlike the other operators, null is not treated as zero here: null == null is true,
            // but null == 0 is false.
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return ReferenceEquals(a, b);
            }

            return a.m_Value == b.m_Value;
        }

        public static bool operator !=(BigInteger a, BigInteger b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // Any object that is not a BigInteger becomes null through the cast, so the result is
            // false, since this instance is not null.
            return this == obj as BigInteger;
        }

        public override int GetHashCode()
        {
            // Hashes the wrapped value, matching == for two non-null instances with equal values.
            return m_Value.GetHashCode();
        }

        public override string ToString()
        {
            // Invariant digits with a leading '-' only. The minus-sign check in
            // BigIntToShortHelper and the JSON string exporter depend on this form.
            return m_Value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
