/*
 * Static key-to-text language table, filled by Parse through TableModule.ParseKeyValues from the
 * table named "language".
 */
using System.Collections.Generic;

namespace Ixberex
{
    public static class TDLanguageTable
    {
        private static Dictionary<string, string> m_DataCache = new Dictionary<string, string>();
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "language");

        public static TDTableMetaData metaData
        {
            get { return m_MetaData; }
        }

        public static void Parse(byte[] fileData)
        {
            TableModule.ParseKeyValues(fileData, m_DataCache, "TDLanguage");
        }

        public static string Get(string key)
        {
            string value;
            // A missing key logs a warning and returns the key itself, so untranslated text shows
            // its id. A null key returns null without a dictionary exception.
            if (key == null || !m_DataCache.TryGetValue(key, out value))
            {
                Log.w(string.Format("Can't find key {0} in TDLanguage", key));
                return key;
            }

            return value;
        }
    }
}
