using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// Texts by key (file "language"); Get returns the key itself for a missing key.
    /// </summary>
    public static class TDLanguageTable
    {
        private static Dictionary<string, TDLanguage> m_DataCache = new Dictionary<string, TDLanguage>();
        private static List<TDLanguage> m_DataList = new List<TDLanguage>();
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "language");

        public static TDTableMetaData metaData
        {
            get
            {
                return m_MetaData;
            }
        }

        public static void Parse(byte[] fileData)
        {
            m_DataCache.Clear();
            m_DataList.Clear();
            DataStreamReader dataStreamReader = new DataStreamReader(fileData);
            int rowCount = dataStreamReader.GetRowCount();
            int[] fieldIndex = dataStreamReader.GetFieldIndex(TDLanguage.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; i++)
            {
                TDLanguage tdLanguage = new TDLanguage();
                tdLanguage.ReadRow(dataStreamReader, fieldIndex);
                OnAddRow(tdLanguage);
                tdLanguage.Reset();
            }

            Log.i("Parse Success TDLanguage");
        }

        private static void OnAddRow(TDLanguage memberInstance)
        {
            string id = memberInstance.id;
            if (string.IsNullOrEmpty(id))
            {
                return;
            }

            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDLanguageTable Id already exists {0}", id));
                return;
            }

            m_DataCache.Add(id, memberInstance);
            m_DataList.Add(memberInstance);
        }

        public static void Reload(byte[] fileData)
        {
            Parse(fileData);
        }

        public static int count
        {
            get
            {
                return m_DataCache.Count;
            }
        }

        public static List<TDLanguage> dataList
        {
            get
            {
                return m_DataList;
            }
        }

        public static TDLanguage GetData(string key)
        {
            TDLanguage data;
            if (key != null && m_DataCache.TryGetValue(key, out data))
            {
                return data;
            }

            return null;
        }

        public static string Get(string key)
        {
            TDLanguage data = GetData(key);
            if (data == null)
            {
                Log.w(string.Format("Can't find key {0} in TDLanguage", key));
                return key;
            }

            return data.value;
        }
    }
}
