using System;
using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	/// <summary>
	/// Texts of the credit module: rows of Id and Value. A value's "\n" stays as the two
	/// characters; callers that want a line break replace it.
	/// </summary>
	public static class TDCreditLanguageTable
	{
		private static Dictionary<string, string> m_DataCache = new Dictionary<string, string>();
		/// <summary>
		/// Parse is bound here to the name "creditLanguage".
		/// </summary>
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "creditLanguage");
		public static TDTableMetaData GetLanguageMetaData()
		{
			return m_MetaData;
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
					Log.e(string.Format("Invaild,  TDCreditLanguageTable Id empty or already exists {0}", key), new object[0]);
					continue;
				}
				m_DataCache.Add(key, value ?? "");
			}
			Log.i(string.Format("Parse Success TDCreditLanguage", new object[0]), new object[0]);
		}
		public static void Reload(byte[] fileData)
		{
			Parse(fileData);
		}
		/// <summary>
		/// The key's text with {0}, {1}… filled from args; the key itself when it has no row. A
		/// text whose slots the args do not fill is returned unformatted.
		/// </summary>
		public static string GetFormat(string key, params object[] args)
		{
			string value;
			if(key == null || !m_DataCache.TryGetValue(key, out value))
			{
				return key;
			}
			if(args == null || args.Length == 0)
			{
				return value;
			}
			try
			{
				return string.Format(value, args);
			}
			catch(FormatException)
			{
				Log.w(string.Format("TDCreditLanguageTable {0} does not fit its args", key), new object[0]);
				return value;
			}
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
