using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// One row of the "language" table: a text key and its text.
    /// </summary>
    public class TDLanguage
    {
        private string m_Id;
        private string m_Value;

        public void Reset()
        {
        }

        public string id
        {
            get
            {
                return m_Id;
            }
        }

        public string value
        {
            get
            {
                return m_Value;
            }
        }

        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int num = 0;
            while (true)
            {
                num = dataR.MoreFieldOnRow();
                if (num == -1)
                {
                    break;
                }

                switch (filedIndex[num])
                {
                    case 0:
                        m_Id = dataR.ReadString();
                        break;
                    case 1:
                        m_Value = dataR.ReadString();
                        break;
                }
            }
        }

        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> dictionary = new Dictionary<string, int>(2);
            dictionary.Add("Id", 0);
            dictionary.Add("Value", 1);
            return dictionary;
        }
    }
}
