/*
 * Holds one row of the unlock-level table as four integers read from a DataStreamReader;
 * TDUnlockLevelTable uses level_high as the row key.
 */
using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	public class TDUnlockLevel
	{
		private EInt m_Level_high = 0;
		private EInt m_Level_main = 0;
		private EInt m_Level_Buy_Cash = 0;
		private EInt m_Level_Buy_Star = 0;
		public void Reset()
		{
		}
		public int level_high
		{
			get
			{
				return m_Level_high;
			}
		}
		public int level_main
		{
			get
			{
				return m_Level_main;
			}
		}
		public int level_Buy_Cash
		{
			get
			{
				return m_Level_Buy_Cash;
			}
		}
		public int level_Buy_Star
		{
			get
			{
				return m_Level_Buy_Star;
			}
		}
		/// <summary>
		/// Pulls column positions from MoreFieldOnRow until it returns -1 and maps each through
		/// filedIndex: 0 to 3 read an int into Level_high, Level_main, Level_Buy_Cash and
		/// Level_Buy_Star, other numbers are passed over, and unread fields stay 0.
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
					m_Level_high = dataR.ReadInt();
					break;
				}
				case 1:
				{
					m_Level_main = dataR.ReadInt();
					break;
				}
				case 2:
				{
					m_Level_Buy_Cash = dataR.ReadInt();
					break;
				}
				case 3:
				{
					m_Level_Buy_Star = dataR.ReadInt();
					break;
				}
				}
			}
		}
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> dictionary = new Dictionary<string, int>(4);
			dictionary.Add("Level_high", 0);
			dictionary.Add("Level_main", 1);
			dictionary.Add("Level_Buy_Cash", 2);
			dictionary.Add("Level_Buy_Star", 3);
			return dictionary;
		}
	}
}
