using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	/// <summary>
	/// Withdraw choices keyed by id, with the list kept in file order.
	/// </summary>
	public static class TDCreditWithdrawTable
	{
		private static Dictionary<int, TDCreditWithdraw> m_DataCache = new Dictionary<int, TDCreditWithdraw>();
		private static List<TDCreditWithdraw> m_DataList = new List<TDCreditWithdraw>();
		/// <summary>
		/// Parse is bound here to the name "creditWithdraw".
		/// </summary>
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "creditWithdraw");
		private static void CompleteRowAdd(TDCreditWithdraw tdData)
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
			int[] fieldIndex = dataStreamReader.GetFieldIndex(TDCreditWithdraw.GetFieldHeadIndex());
			for(int i = 0; i < rowCount; i++)
			{
				TDCreditWithdraw tDCreditWithdraw = new TDCreditWithdraw();
				tDCreditWithdraw.ReadRow(dataStreamReader, fieldIndex);
				OnAddRow(tDCreditWithdraw);
				tDCreditWithdraw.Reset();
				CompleteRowAdd(tDCreditWithdraw);
			}
			Log.i("Parse Success TDCreditWithdraw");
		}
		private static void OnAddRow(TDCreditWithdraw memberInstance)
		{
			int id = memberInstance.id;
			// A repeated id keeps the first row.
			if(m_DataCache.ContainsKey(id))
			{
				Log.e(string.Format("Invaild,  TDCreditWithdrawTable Id already exists {0}", id));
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
		public static List<TDCreditWithdraw> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		/// <summary>
		/// Returns null with a warning for an unknown id.
		/// </summary>
		public static TDCreditWithdraw GetData(int key)
		{
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			Log.w(string.Format("Can't find key {0} in TDCreditWithdraw", key));
			return null;
		}
	}
}
