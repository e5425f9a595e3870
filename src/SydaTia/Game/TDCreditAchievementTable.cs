using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	/// <summary>
	/// Credit achievements keyed by id, with the list kept in file order, and a map from the server's
	/// mission id to the row.
	/// </summary>
	public static class TDCreditAchievementTable
	{
		private static Dictionary<int, TDCreditAchievement> m_DataCache = new Dictionary<int, TDCreditAchievement>();
		private static List<TDCreditAchievement> m_DataList = new List<TDCreditAchievement>();
		private static Dictionary<string, TDCreditAchievement> m_ServerDict = new Dictionary<string, TDCreditAchievement>();
		/// <summary>
		/// Parse is bound here to the name "creditAchievement".
		/// </summary>
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "creditAchievement");
		private static void CompleteRowAdd(TDCreditAchievement tdData)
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
			int[] fieldIndex = dataStreamReader.GetFieldIndex(TDCreditAchievement.GetFieldHeadIndex());
			for(int i = 0; i < rowCount; i++)
			{
				TDCreditAchievement tDCreditAchievement = new TDCreditAchievement();
				tDCreditAchievement.ReadRow(dataStreamReader, fieldIndex);
				OnAddRow(tDCreditAchievement);
				tDCreditAchievement.Reset();
				CompleteRowAdd(tDCreditAchievement);
			}
			Log.i("Parse Success TDCreditAchievement");
		}
		private static void OnAddRow(TDCreditAchievement memberInstance)
		{
			int id = memberInstance.id;
			// A repeated id keeps the first row.
			if(m_DataCache.ContainsKey(id))
			{
				Log.e(string.Format("Invaild,  TDCreditAchievementTable Id already exists {0}", id));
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
		public static List<TDCreditAchievement> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		/// <summary>
		/// Returns null with a warning for an unknown id.
		/// </summary>
		public static TDCreditAchievement GetData(int key)
		{
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			Log.w(string.Format("Can't find key {0} in TDCreditAchievement", key));
			return null;
		}
		/// <summary>
		/// Rebuilds the serverId map from the parsed rows; a repeated serverId keeps the first row.
		/// </summary>
		public static void InitAchievementServerDict()
		{
			m_ServerDict.Clear();
			for(int i = 0; i < m_DataList.Count; i++)
			{
				TDCreditAchievement conf = m_DataList[i];
				if(string.IsNullOrEmpty(conf.serverId) || m_ServerDict.ContainsKey(conf.serverId))
				{
					continue;
				}
				m_ServerDict.Add(conf.serverId, conf);
			}
		}
		/// <summary>
		/// Null for a mission id that no achievement names, such as the daily missions.
		/// </summary>
		public static TDCreditAchievement GetAchievementConf(string serverId)
		{
			TDCreditAchievement conf;
			if(serverId != null && m_ServerDict.TryGetValue(serverId, out conf))
			{
				return conf;
			}
			return null;
		}
	}
}
