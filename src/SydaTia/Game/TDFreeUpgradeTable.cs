/*
 * Loads the free-upgrade table from a byte array into a dictionary keyed by minus_level and a list
 * in row order, and serves lookups from them. Parse clears both collections, reads every row
 * through TDFreeUpgrade.ReadRow, then files it through OnAddRow; Reload repeats the whole parse.
 */
using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	public static class TDFreeUpgradeTable
	{
		private static Dictionary<int, TDFreeUpgrade> m_DataCache = new Dictionary<int, TDFreeUpgrade>();
		private static List<TDFreeUpgrade> m_DataList = new List<TDFreeUpgrade>();
		/// <summary>
		/// Static fields initialise in textual order, so the cache and list already exist when this
		/// metadata, which pairs Parse with the table name, is created.
		/// </summary>
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "freeUpgrade");
		private static void CompleteRowAdd(TDFreeUpgrade tdData)
		{
		}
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
			int[] fieldIndex = dataStreamReader.GetFieldIndex(TDFreeUpgrade.GetFieldHeadIndex());
			for(int i = 0; i < rowCount; i++)
			{
				TDFreeUpgrade tDFreeUpgrade = new TDFreeUpgrade();
				tDFreeUpgrade.ReadRow(dataStreamReader, fieldIndex);
				OnAddRow(tDFreeUpgrade);
				tDFreeUpgrade.Reset();
				CompleteRowAdd(tDFreeUpgrade);
			}
			Log.i("Parse Success TDFreeUpgrade");
		}
		private static void OnAddRow(TDFreeUpgrade memberInstance)
		{
			int minus_level = memberInstance.minus_level;
			// A repeated minus_level is logged and dropped, so the first row wins and the list
			// stays as long as count; rows with minus levels 1, 2, 1 give count 2.
			if(m_DataCache.ContainsKey(minus_level))
			{
				Log.e(string.Format("Invaild,  TDFreeUpgradeTable Id already exists {0}", minus_level));
				return;
			}
			m_DataCache.Add(minus_level, memberInstance);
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
		public static List<TDFreeUpgrade> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		/// <summary>
		/// On a missing key this logs a warning and returns null instead of throwing.
		/// </summary>
		public static TDFreeUpgrade GetData(int key)
		{
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			Log.w(string.Format("Can't find key {0} in TDFreeUpgrade", key));
			return null;
		}
	}
}
