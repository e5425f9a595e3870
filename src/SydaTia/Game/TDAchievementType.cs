/*
 * Holds one row of a two-column table, an integer id and a process string, filled by ReadRow from
 * a DataStreamReader using the column numbers GetFieldHeadIndex defines.
 */
using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	public class TDAchievementType
	{
		private EInt m_Id = 0;
		private string m_Process;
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
		public string process
		{
			get
			{
				return m_Process;
			}
		}
		/// <summary>
		/// Reads fields until MoreFieldOnRow returns -1; filedIndex turns each column position into
		/// 0 (Id) or 1 (Process), any other number is skipped, and an absent column leaves m_Id at
		/// 0 or m_Process null.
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
					m_Process = dataR.ReadString();
					break;
				}
				}
			}
		}
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> dictionary = new Dictionary<string, int>(2);
			dictionary.Add("Id", 0);
			dictionary.Add("Process", 1);
			return dictionary;
		}
	}
}
