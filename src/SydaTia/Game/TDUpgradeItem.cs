/*
 * Holds one row of the upgrade-item table, eleven columns read from a DataStreamReader: an integer
 * id and unlock prize, a float price rate, and text for level, name, icon, profit, initial price,
 * recycle price, handler and button updater. ReadRow fills the fields through the column mapping,
 * and GetFieldHeadIndex supplies the column names and numbers that mapping is built from.
 */
using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	public class TDUpgradeItem
	{
		private EInt m_Id = 0;
		/// <summary>
		/// Level, profit and the two price fields are kept as strings, so any numeric use needs a
		/// conversion by the caller.
		/// </summary>
		private string m_Level;
		private string m_Name;
		private string m_Icon;
		private string m_Profit;
		private string m_PriceInit;
		private EFloat m_PriceRate = 0f;
		private string m_PriceRecycle;
		private EInt m_UnlockPrize = 0;
		private string m_Handler;
		private string m_ButtonUpdater;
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
		public string level
		{
			get
			{
				return m_Level;
			}
		}
		public string name
		{
			get
			{
				return m_Name;
			}
		}
		public string icon
		{
			get
			{
				return m_Icon;
			}
		}
		public string profit
		{
			get
			{
				return m_Profit;
			}
		}
		public string priceInit
		{
			get
			{
				return m_PriceInit;
			}
		}
		public float priceRate
		{
			get
			{
				return m_PriceRate;
			}
		}
		public string priceRecycle
		{
			get
			{
				return m_PriceRecycle;
			}
		}
		public int unlockPrize
		{
			get
			{
				return m_UnlockPrize;
			}
		}
		public string handler
		{
			get
			{
				return m_Handler;
			}
		}
		public string buttonUpdater
		{
			get
			{
				return m_ButtonUpdater;
			}
		}
		/// <summary>
		/// Each stream position from MoreFieldOnRow is translated by filedIndex: 6 is read with
		/// ReadFloat, 0 and 8 with ReadInt and the rest with ReadString; -1 ends the row, and
		/// missing columns leave 0 or null.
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
					m_Level = dataR.ReadString();
					break;
				}
				case 2:
				{
					m_Name = dataR.ReadString();
					break;
				}
				case 3:
				{
					m_Icon = dataR.ReadString();
					break;
				}
				case 4:
				{
					m_Profit = dataR.ReadString();
					break;
				}
				case 5:
				{
					m_PriceInit = dataR.ReadString();
					break;
				}
				case 6:
				{
					m_PriceRate = dataR.ReadFloat();
					break;
				}
				case 7:
				{
					m_PriceRecycle = dataR.ReadString();
					break;
				}
				case 8:
				{
					m_UnlockPrize = dataR.ReadInt();
					break;
				}
				case 9:
				{
					m_Handler = dataR.ReadString();
					break;
				}
				case 10:
				{
					m_ButtonUpdater = dataR.ReadString();
					break;
				}
				}
			}
		}
		/// <summary>
		/// Capacity 11 matches the number of entries, and each number must equal the case label in
		/// ReadRow for its field.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> dictionary = new Dictionary<string, int>(11);
			dictionary.Add("Id", 0);
			dictionary.Add("Level", 1);
			dictionary.Add("Name", 2);
			dictionary.Add("Icon", 3);
			dictionary.Add("Profit", 4);
			dictionary.Add("PriceInit", 5);
			dictionary.Add("PriceRate", 6);
			dictionary.Add("PriceRecycle", 7);
			dictionary.Add("UnlockPrize", 8);
			dictionary.Add("Handler", 9);
			dictionary.Add("ButtonUpdater", 10);
			return dictionary;
		}
	}
}
