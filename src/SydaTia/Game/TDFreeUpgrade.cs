/*
 * Holds one row of a three-integer table (minus level, added level, rate), read field by field
 * from a DataStreamReader; TDFreeUpgradeTable keys these rows by minus_level.
 */
using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	public class TDFreeUpgrade
	{
		private EInt m_Minus_level = 0;
		private EInt m_Added_level = 0;
		private EInt m_Rate = 0;
		public void Reset()
		{
		}
		public int minus_level
		{
			get
			{
				return m_Minus_level;
			}
		}
		public int added_level
		{
			get
			{
				return m_Added_level;
			}
		}
		public int rate
		{
			get
			{
				return m_Rate;
			}
		}
		/// <summary>
		/// Each column position from MoreFieldOnRow is looked up in filedIndex: 0, 1 and 2 fill the
		/// three fields, any other number is ignored, and -1 ends the row, so a missing column
		/// keeps its 0.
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
					m_Minus_level = dataR.ReadInt();
					break;
				}
				case 1:
				{
					m_Added_level = dataR.ReadInt();
					break;
				}
				case 2:
				{
					m_Rate = dataR.ReadInt();
					break;
				}
				}
			}
		}
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> dictionary = new Dictionary<string, int>(3);
			dictionary.Add("Minus_level", 0);
			dictionary.Add("Added_level", 1);
			dictionary.Add("Rate", 2);
			return dictionary;
		}
	}
}
