/*
 * Loads the upgrade-item table into a dictionary keyed by id plus a list in row order, and serves
 * lookups by id. Parse wipes both, builds one TDUpgradeItem per row via ReadRow, registers it
 * through OnAddRow and runs the per-row hooks; Reload simply reruns Parse.
 */
using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	public static class TDUpgradeItemTable
	{
		private static Dictionary<int, TDUpgradeItem> m_DataCache = new Dictionary<int, TDUpgradeItem>();
		private static List<TDUpgradeItem> m_DataList = new List<TDUpgradeItem>();
		/// <summary>
		/// The metadata links Parse to the table name; it is built after the collections because
		/// static fields initialise top to bottom.
		/// </summary>
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "upgradeItem");
		private static void CompleteRowAdd(TDUpgradeItem tdData)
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
			int[] fieldIndex = dataStreamReader.GetFieldIndex(TDUpgradeItem.GetFieldHeadIndex());
			for(int i = 0; i < rowCount; i++)
			{
				TDUpgradeItem tDUpgradeItem = new TDUpgradeItem();
				tDUpgradeItem.ReadRow(dataStreamReader, fieldIndex);
				OnAddRow(tDUpgradeItem);
				tDUpgradeItem.Reset();
				CompleteRowAdd(tDUpgradeItem);
			}
			Log.i("Parse Success TDUpgradeItem");
		}
		private static void OnAddRow(TDUpgradeItem memberInstance)
		{
			int id = memberInstance.id;
			// A duplicate id is logged and ignored, so the earliest row with that id stays.
			if(m_DataCache.ContainsKey(id))
			{
				Log.e(string.Format("Invaild,  TDUpgradeItemTable Id already exists {0}", id));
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
		public static List<TDUpgradeItem> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		public static TDUpgradeItem GetData(int key)
		{
			// A missing key gives null plus a warning, so callers must check the result.
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			Log.w(string.Format("Can't find key {0} in TDUpgradeItem", key));
			return null;
		}
	}
}
