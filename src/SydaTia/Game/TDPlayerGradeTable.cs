/*
 * Loads the player-grade table into a dictionary keyed by id and a list in row order, and answers
 * lookups by id. Parse empties both, then for each row reads a TDPlayerGrade, files it through
 * OnAddRow and calls the per-row hooks; Reload only calls Parse.
 */
using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	public static class TDPlayerGradeTable
	{
		private static Dictionary<int, TDPlayerGrade> m_DataCache = new Dictionary<int, TDPlayerGrade>();
		private static List<TDPlayerGrade> m_DataList = new List<TDPlayerGrade>();
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "playerGrade");
		private static void CompleteRowAdd(TDPlayerGrade tdData)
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
			// Clearing first makes a reload replace earlier data rather than merge with it.
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader dataStreamReader = new DataStreamReader(fileData);
			int rowCount = dataStreamReader.GetRowCount();
			int[] fieldIndex = dataStreamReader.GetFieldIndex(TDPlayerGrade.GetFieldHeadIndex());
			for(int i = 0; i < rowCount; i++)
			{
				TDPlayerGrade tDPlayerGrade = new TDPlayerGrade();
				tDPlayerGrade.ReadRow(dataStreamReader, fieldIndex);
				OnAddRow(tDPlayerGrade);
				tDPlayerGrade.Reset();
				CompleteRowAdd(tDPlayerGrade);
			}
			Log.i("Parse Success TDPlayerGrade");
		}
		private static void OnAddRow(TDPlayerGrade memberInstance)
		{
			int id = memberInstance.id;
			// Duplicate ids are logged and skipped, keeping the earlier row, so the dictionary and
			// the list hold the same rows.
			if(m_DataCache.ContainsKey(id))
			{
				Log.e(string.Format("Invaild,  TDPlayerGradeTable Id already exists {0}", id));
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
		/// Returns the live list, so changes made by callers alter the table itself.
		/// </summary>
		public static List<TDPlayerGrade> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		public static TDPlayerGrade GetData(int key)
		{
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			Log.w(string.Format("Can't find key {0} in TDPlayerGrade", key));
			return null;
		}
	}
}
