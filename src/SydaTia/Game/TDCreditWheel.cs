using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	/// <summary>
	/// One slice of the credit wheel: the points it pays (0 for a losing slice), its chance weight and
	/// the class that pays it out.
	/// </summary>
	public class TDCreditWheel
	{
		private EInt m_Id = 0;
		private EInt m_Amount = 0;
		private EInt m_Weight = 0;
		private string m_HandlerName = "Ixberex.CreditWheelHandler";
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
		public int amount
		{
			get
			{
				return m_Amount;
			}
		}
		public int weight
		{
			get
			{
				return m_Weight;
			}
		}
		public string handlerName
		{
			get
			{
				return m_HandlerName;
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
					m_Amount = dataR.ReadInt();
					break;
				}
				case 2:
				{
					m_Weight = dataR.ReadInt();
					break;
				}
				case 3:
				{
					m_HandlerName = dataR.ReadString();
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
			dictionary.Add("amount", 1);
			dictionary.Add("weight", 2);
			dictionary.Add("handlerName", 3);
			return dictionary;
		}
	}
}
