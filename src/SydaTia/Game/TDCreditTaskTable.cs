using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	/// <summary>
	/// Daily credit tasks keyed by id, with the list kept in file order.
	/// </summary>
	public static class TDCreditTaskTable
	{
		private static Dictionary<int, TDCreditTask> m_DataCache = new Dictionary<int, TDCreditTask>();
		private static List<TDCreditTask> m_DataList = new List<TDCreditTask>();
		/// <summary>
		/// Parse is bound here to the name "creditTask".
		/// </summary>
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "creditTask");
		private static void CompleteRowAdd(TDCreditTask tdData)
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
			// Cleared first so that Reload replaces the data.
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader dataStreamReader = new DataStreamReader(fileData);
			int rowCount = dataStreamReader.GetRowCount();
			int[] fieldIndex = dataStreamReader.GetFieldIndex(TDCreditTask.GetFieldHeadIndex());
			for(int i = 0; i < rowCount; i++)
			{
				TDCreditTask tDCreditTask = new TDCreditTask();
				tDCreditTask.ReadRow(dataStreamReader, fieldIndex);
				OnAddRow(tDCreditTask);
				tDCreditTask.Reset();
				CompleteRowAdd(tDCreditTask);
			}
			Log.i("Parse Success TDCreditTask");
		}
		private static void OnAddRow(TDCreditTask memberInstance)
		{
			int id = memberInstance.id;
			// A repeated id keeps the first row.
			if(m_DataCache.ContainsKey(id))
			{
				Log.e(string.Format("Invaild,  TDCreditTaskTable Id already exists {0}", id));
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
		/// <summary>
		/// The live list in file order, emptied by the next Parse.
		/// </summary>
		public static List<TDCreditTask> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		/// <summary>
		/// Returns null with a warning for an unknown id.
		/// </summary>
		public static TDCreditTask GetData(int key)
		{
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			Log.w(string.Format("Can't find key {0} in TDCreditTask", key));
			return null;
		}
	}
}
