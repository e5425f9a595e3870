using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	/// <summary>
	/// One withdraw choice. cash is kept as text (callers parse it as a double); needPt is the points
	/// it costs.
	/// </summary>
	public class TDCreditWithdraw
	{
		private EInt m_Id = 0;
		private string m_Cash;
		private EInt m_NeedPt = 0;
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
		public string cash
		{
			get
			{
				return m_Cash;
			}
		}
		public int needPt
		{
			get
			{
				return m_NeedPt;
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
					m_Cash = dataR.ReadString();
					break;
				}
				case 2:
				{
					m_NeedPt = dataR.ReadInt();
					break;
				}
				}
			}
		}
		/// <summary>
		/// Codes 0 to 2 must match the ReadRow cases; keys are matched exactly against the file headers.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> dictionary = new Dictionary<string, int>(3);
			dictionary.Add("id", 0);
			dictionary.Add("cash", 1);
			dictionary.Add("needPt", 2);
			return dictionary;
		}
	}
}
