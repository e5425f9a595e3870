using System.Text;

namespace Ixberex
{
    /// <summary>
    /// Short display of big numbers: up to 9999 as is, then one decimal (cut, not rounded) with a
    /// unit: 12345 -> "12.3K", 1200000 -> "1.2M", then B, T, aa, ab ... zz; 12000 -> "12K".
    /// </summary>
    public static class BigIntToShortHelper
    {
        public enum ShortType
        {
            ShortLine,
            Full,
        }

        private static readonly string[] UNITS = { "", "K", "M", "B", "T" };

        public static string BigToShortString(BigInteger value, string suffix, ShortType type)
        {
            string text = value == null ? "0" : value.ToString();
            if (suffix == null)
            {
                suffix = "";
            }

            string sign = "";
            if (text.StartsWith("-"))
            {
                sign = "-";
                text = text.Substring(1);
            }

            if (type == ShortType.Full || text.Length <= 4)
            {
                return sign + text + suffix;
            }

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

        /// <summary>
        /// Unit of 1000^group.
        /// </summary>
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

            return new string(new char[] { (char)('a' + index / 26), (char)('a' + index % 26) });
        }
    }
}
