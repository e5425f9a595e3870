using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	/// <summary>
	/// One daily credit task. handler names the CreditTaskType (CheckAdShow, CheckPlayTime), questGoal
	/// is kept as text (callers parse it) and des is a credit language key.
	/// </summary>
	public class TDCreditTask
	{
		private EInt m_Id = 0;
		private string m_QuestGoal;
		private string m_Handler;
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
		public string questGoal
		{
			get
			{
				return m_QuestGoal;
			}
		}
		public string handler
		{
			get
			{
				return m_Handler;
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
					m_QuestGoal = dataR.ReadString();
					break;
				}
				case 2:
				{
					m_Handler = dataR.ReadString();
					break;
				}
				case 3:
				{
					m_Des = dataR.ReadString();
					break;
				}
				}
			}
		}
		/// <summary>
		/// Codes 0 to 3 must match the ReadRow cases; keys are matched exactly against the file headers.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> dictionary = new Dictionary<string, int>(4);
			dictionary.Add("id", 0);
			dictionary.Add("questGoal", 1);
			dictionary.Add("handler", 2);
			dictionary.Add("des", 3);
			return dictionary;
		}
	}
}
