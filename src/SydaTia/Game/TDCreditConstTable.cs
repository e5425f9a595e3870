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
			TableModule.ParseKeyValues(fileData, m_DataCache, "TDCreditConst");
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
					Log.e(string.Format("TDCreditConstTable {0} is not an int: {1}", pair.Key, pair.Value));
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
			Log.w(string.Format("Can't find key {0} in TDCreditConst", key));
			return 0;
		}
	}
}
