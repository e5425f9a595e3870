/*
 * Holds one row of the player-grade table: an integer id, a grade name, a needed-experience value
 * kept as text, an integer diamond time and a float diamond rate, all read from a
 * DataStreamReader.
 */
using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	public class TDPlayerGrade
	{
		private EInt m_Id = 0;
		private string m_GradeName;
		private string m_NeedExp;
		private EInt m_DiamondTime = 0;
		private EFloat m_DiamondRate = 0f;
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
		public string gradeName
		{
			get
			{
				return m_GradeName;
			}
		}
		public string needExp
		{
			get
			{
				return m_NeedExp;
			}
		}
		public int diamondTime
		{
			get
			{
				return m_DiamondTime;
			}
		}
		public float diamondRate
		{
			get
			{
				return m_DiamondRate;
			}
		}
		/// <summary>
		/// Numbers 0 to 4 from filedIndex pick the field and whether ReadInt, ReadString or
		/// ReadFloat consumes the column; -1 from MoreFieldOnRow ends the row, and unmatched
		/// numbers are skipped.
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
					m_GradeName = dataR.ReadString();
					break;
				}
				case 2:
				{
					m_NeedExp = dataR.ReadString();
					break;
				}
				case 3:
				{
					m_DiamondTime = dataR.ReadInt();
					break;
				}
				case 4:
				{
					m_DiamondRate = dataR.ReadFloat();
					break;
				}
				}
			}
		}
		/// <summary>
		/// The numbers here must match the case labels in ReadRow, so adding a column means
		/// changing both.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> dictionary = new Dictionary<string, int>(5);
			dictionary.Add("Id", 0);
			dictionary.Add("GradeName", 1);
			dictionary.Add("NeedExp", 2);
			dictionary.Add("DiamondTime", 3);
			dictionary.Add("DiamondRate", 4);
			return dictionary;
		}
	}
}
