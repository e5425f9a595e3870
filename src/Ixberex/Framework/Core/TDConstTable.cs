/*
 * Static lookup of constant strings keyed by ConstType name. Parse, handed to TDTableMetaData
 * under the name "const", fills the cache through TableModule.ParseKeyValues.
 */
using System.Collections.Generic;

namespace Ixberex
{
    public enum ConstType
    {
        SOUND_DEFAULT_BUTTON,
    }

    public static class TDConstTable
    {
        private static Dictionary<string, string> m_DataCache = new Dictionary<string, string>();
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "const");

        public static TDTableMetaData metaData
        {
            get { return m_MetaData; }
        }

        public static void Parse(byte[] fileData)
        {
            TableModule.ParseKeyValues(fileData, m_DataCache, "TDConst");
        }

        public static string QueryString(ConstType type, string defaultValue)
        {
            string value;
            // The key is the enum member's name, such as "SOUND_DEFAULT_BUTTON". A missing entry
            // or a stored null returns defaultValue.
            if (m_DataCache.TryGetValue(type.ToString(), out value) && value != null)
            {
                return value;
            }

            return defaultValue;
        }
    }
}
