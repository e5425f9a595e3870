using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// Texts by key (file "const"); Get returns the key itself for a missing key.
    /// </summary>
    public static class TDConstTable
    {
        private static Dictionary<string, TDConst> m_DataCache = new Dictionary<string, TDConst>();
        private static List<TDConst> m_DataList = new List<TDConst>();
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "const");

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
            int[] fieldIndex = dataStreamReader.GetFieldIndex(TDConst.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; i++)
            {
                TDConst tdConst = new TDConst();
                tdConst.ReadRow(dataStreamReader, fieldIndex);
                OnAddRow(tdConst);
                tdConst.Reset();
            }

            Log.i("Parse Success TDConst");
        }

        private static void OnAddRow(TDConst memberInstance)
        {
            string id = memberInstance.id;
            if (string.IsNullOrEmpty(id))
            {
                return;
            }

            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDConstTable Id already exists {0}", id));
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

        public static List<TDConst> dataList
        {
            get
            {
                return m_DataList;
            }
        }

        public static TDConst GetData(string key)
        {
            TDConst data;
            if (key != null && m_DataCache.TryGetValue(key, out data))
            {
                return data;
            }

            return null;
        }

        public static string QueryString(ConstType type, string defaultValue)
        {
            TDConst data = GetData(type.ToString());
            if (data == null || data.value == null)
            {
                return defaultValue;
            }

            return data.value;
        }
    }
}
