/*
 * Formats a BigInteger as a short string such as 12.3K. Numbers of up to four digits stay whole.
 * Larger ones keep a leading group of one to three digits, then one tenth digit unless it is zero,
 * then a unit letter and the suffix.
 */
using System.Text;

namespace Ixberex
{
    public static class BigIntToShortHelper
    {
        public enum ShortType
        {
            ShortLine,
        }

        private static readonly string[] UNITS = { "", "K", "M", "B", "T" };

        public static string BigToShortString(BigInteger value, string suffix, ShortType type)
        {
            // A null value prints as "0", and a leading minus is set aside so that only digits are
            // counted.
            string text = value == null ? "0" : value.ToString();
            string sign = "";
            if (text.StartsWith("-"))
            {
                sign = "-";
                text = text.Substring(1);
            }

            if (text.Length <= 4)
            {
                return sign + text + suffix;
            }

            // For 12345 there are 5 digits, so group = 4/3 = 1 and headLen = 5-3 = 2, giving "12",
            // tenth '3' and "12.3K". For 1000000, group = 2 and headLen = 1, and the tenth is '0',
            // giving "1M". The tenth digit is cut off, not rounded.
            int group = (text.Length - 1) / 3;
            int headLen = text.Length - group * 3;
            StringBuilder sb = new StringBuilder(sign);
            sb.Append(text, 0, headLen);
            char tenth = text[headLen];
            if (tenth != '0')
            {
                sb.Append('.').Append(tenth);
            }

            sb.Append(GetUnit(group));
            sb.Append(suffix);
            return sb.ToString();
        }

        static string GetUnit(int group)
        {
            if (group < UNITS.Length)
            {
                return UNITS[group];
            }

            int index = group - UNITS.Length;
            if (index >= 26 * 26)
            {
                return "e" + (group * 3);
            }

            // After T, group 5 gives "aa", group 6 gives "ab", and so on through 676 two-letter
            // codes. Past those, the unit becomes "e" followed by the exponent.
            return new string(new char[] { (char)('a' + index / 26), (char)('a' + index % 26) });
        }
    }
}
