using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	/// <summary>
	/// One credit achievement row. serverId is the global mission id on the credit server, typeId the
	/// kind of game action that moves it, and questGoal is kept as text (callers parse it).
	/// </summary>
	public class TDCreditAchievement
	{
		private EInt m_Id = 0;
		private string m_ServerId;
		private EInt m_TypeId = 0;
		private string m_QuestGoal;
		private EInt m_PtNum = 0;
		private EInt m_Difficulty = 0;
		private string m_Title;
		private string m_Des;
		public void Reset()
		{
		}
		public int id
		{
			get
			{
				return m_Id;
			}
		}
		public string serverId
		{
			get
			{
				return m_ServerId;
			}
		}
		public int typeId
		{
			get
			{
				return m_TypeId;
			}
		}
		public string questGoal
		{
			get
			{
				return m_QuestGoal;
			}
		}
		public int ptNum
		{
			get
			{
				return m_PtNum;
			}
		}
		public int difficulty
		{
			get
			{
				return m_Difficulty;
			}
		}
		public string title
		{
			get
			{
				return m_Title;
			}
		}
		public string des
		{
			get
			{
				return m_Des;
			}
		}
		/// <summary>
		/// Reads cells until MoreFieldOnRow returns -1. A column absent from a row leaves its field
		/// at its start value.
		/// </summary>
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int num = 0;
			while(true)
			{
				num = dataR.MoreFieldOnRow();
				if(num == -1)
				{
					break;
				}
				switch(filedIndex[num])
				{
				case 0:
				{
					m_Id = dataR.ReadInt();
					break;
				}
				case 1:
				{
					m_ServerId = dataR.ReadString();
					break;
				}
				case 2:
				{
					m_TypeId = dataR.ReadInt();
					break;
				}
				case 3:
				{
					m_QuestGoal = dataR.ReadString();
					break;
				}
				case 4:
				{
					m_PtNum = dataR.ReadInt();
					break;
				}
				case 5:
				{
					m_Difficulty = dataR.ReadInt();
					break;
				}
				case 6:
				{
					m_Title = dataR.ReadString();
					break;
				}
				case 7:
				{
					m_Des = dataR.ReadString();
					break;
				}
				}
			}
		}
		/// <summary>
		/// Codes 0 to 7 must match the ReadRow cases; keys are matched exactly against the file headers.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> dictionary = new Dictionary<string, int>(8);
			dictionary.Add("id", 0);
			dictionary.Add("serverId", 1);
			dictionary.Add("typeId", 2);
			dictionary.Add("questGoal", 3);
			dictionary.Add("ptNum", 4);
			dictionary.Add("difficulty", 5);
			dictionary.Add("title", 6);
			dictionary.Add("des", 7);
			return dictionary;
		}
	}
}
