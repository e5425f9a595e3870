using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	/// <summary>
	/// Credit constants: rows of Id and Value. Parse keeps the text; InitConst turns every value
	/// into an int for GetKeyInt.
	/// </summary>
	public static class TDCreditConstTable
	{
		private static Dictionary<string, string> m_DataCache = new Dictionary<string, string>();
		private static Dictionary<string, int> m_ConstMap = new Dictionary<string, int>();
		/// <summary>
		/// Parse is bound here to the name "creditConst".
		/// </summary>
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "creditConst");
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
			DataStreamReader dataStreamReader = new DataStreamReader(fileData);
			int rowCount = dataStreamReader.GetRowCount();
			int[] fieldIndex = dataStreamReader.GetFieldIndex(GetFieldHeadIndex());
			for(int i = 0; i < rowCount; i++)
			{
				string key = null;
				string value = null;
				int num = 0;
				while(true)
				{
					num = dataStreamReader.MoreFieldOnRow();
					if(num == -1)
					{
						break;
					}
					switch(fieldIndex[num])
					{
					case 0:
					{
						key = dataStreamReader.ReadString();
						break;
					}
					case 1:
					{
						value = dataStreamReader.ReadString();
						break;
					}
					}
				}
				// A repeated key keeps the first row.
				if(string.IsNullOrEmpty(key) || m_DataCache.ContainsKey(key))
				{
					Log.e(string.Format("Invaild,  TDCreditConstTable Id empty or already exists {0}", key), new object[0]);
					continue;
				}
				m_DataCache.Add(key, value);
			}
			Log.i(string.Format("Parse Success TDCreditConst", new object[0]), new object[0]);
		}
		public static void Reload(byte[] fileData)
		{
			Parse(fileData);
		}
		/// <summary>
		/// Run after the tables are parsed. A value that is not a whole number is left out with an
		/// error.
		/// </summary>
		public static void InitConst()
		{
			m_ConstMap.Clear();
			foreach(KeyValuePair<string, string> pair in m_DataCache)
			{
				int value;
				if(int.TryParse(pair.Value, out value))
				{
					m_ConstMap.Add(pair.Key, value);
				}
				else
				{
					Log.e(string.Format("TDCreditConstTable {0} is not an int: {1}", pair.Key, pair.Value), new object[0]);
				}
			}
		}
		/// <summary>
		/// 0 with a warning for an unknown key.
		/// </summary>
		public static int GetKeyInt(string key)
		{
			int value;
			if(m_ConstMap.TryGetValue(key, out value))
			{
				return value;
			}
			Log.w(string.Format("Can't find key {0} in TDCreditConst", key), new object[0]);
			return 0;
		}
		private static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> dictionary = new Dictionary<string, int>(2);
			dictionary.Add("Id", 0);
			dictionary.Add("Value", 1);
			return dictionary;
		}
	}
}
