/*
 * Loads the unlock-level table from bytes and indexes it by level_high, keeping a dictionary for
 * lookups and a list in row order. Parse resets both, reads each TDUnlockLevel row, adds it
 * through OnAddRow and then runs Reset and CompleteRowAdd on it; Reload is Parse again.
 */
using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	public static class TDUnlockLevelTable
	{
		private static Dictionary<int, TDUnlockLevel> m_DataCache = new Dictionary<int, TDUnlockLevel>();
		private static List<TDUnlockLevel> m_DataList = new List<TDUnlockLevel>();
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "unlockLevel");
		private static void CompleteRowAdd(TDUnlockLevel tdData)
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
			// The row count and column mapping are fetched once and shared by every ReadRow call
			// in the loop.
			int rowCount = dataStreamReader.GetRowCount();
			int[] fieldIndex = dataStreamReader.GetFieldIndex(TDUnlockLevel.GetFieldHeadIndex());
			for(int i = 0; i < rowCount; i++)
			{
				TDUnlockLevel tDUnlockLevel = new TDUnlockLevel();
				tDUnlockLevel.ReadRow(dataStreamReader, fieldIndex);
				OnAddRow(tDUnlockLevel);
				tDUnlockLevel.Reset();
				CompleteRowAdd(tDUnlockLevel);
			}
			Log.i("Parse Success TDUnlockLevel");
		}
		private static void OnAddRow(TDUnlockLevel memberInstance)
		{
			int level_high = memberInstance.level_high;
			// Two rows with the same level_high log an error and only the first is kept, so count,
			// taken from the dictionary, matches the list length.
			if(m_DataCache.ContainsKey(level_high))
			{
				Log.e(string.Format("Invaild,  TDUnlockLevelTable Id already exists {0}", level_high));
				return;
			}
			m_DataCache.Add(level_high, memberInstance);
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
		public static List<TDUnlockLevel> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		public static TDUnlockLevel GetData(int key)
		{
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			Log.w(string.Format("Can't find key {0} in TDUnlockLevel", key));
			return null;
		}
	}
}
