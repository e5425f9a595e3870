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
			TableModule.ParseKeyValues(fileData, m_DataCache, "TDCreditLanguage");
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
			// A row without a Value cell reads as empty text.
			value = value ?? "";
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
				Log.w(string.Format("TDCreditLanguageTable {0} does not fit its args", key));
				return value;
			}
		}
	}
}
