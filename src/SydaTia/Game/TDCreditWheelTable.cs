using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	/// <summary>
	/// Wheel slices keyed by id; the list order is the order of the slices on the wheel.
	/// </summary>
	public static class TDCreditWheelTable
	{
		private static Dictionary<int, TDCreditWheel> m_DataCache = new Dictionary<int, TDCreditWheel>();
		private static List<TDCreditWheel> m_DataList = new List<TDCreditWheel>();
		/// <summary>
		/// Parse is bound here to the name "creditWheel".
		/// </summary>
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "creditWheel");
		private static void CompleteRowAdd(TDCreditWheel tdData)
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
			int[] fieldIndex = dataStreamReader.GetFieldIndex(TDCreditWheel.GetFieldHeadIndex());
			for(int i = 0; i < rowCount; i++)
			{
				TDCreditWheel tDCreditWheel = new TDCreditWheel();
				tDCreditWheel.ReadRow(dataStreamReader, fieldIndex);
				OnAddRow(tDCreditWheel);
				tDCreditWheel.Reset();
				CompleteRowAdd(tDCreditWheel);
			}
			Log.i("Parse Success TDCreditWheel");
		}
		private static void OnAddRow(TDCreditWheel memberInstance)
		{
			int id = memberInstance.id;
			// A repeated id keeps the first row.
			if(m_DataCache.ContainsKey(id))
			{
				Log.e(string.Format("Invaild,  TDCreditWheelTable Id already exists {0}", id));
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
		public static List<TDCreditWheel> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		/// <summary>
		/// Returns null with a warning for an unknown id.
		/// </summary>
		public static TDCreditWheel GetData(int key)
		{
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			Log.w(string.Format("Can't find key {0} in TDCreditWheel", key));
			return null;
		}
	}
}
