using System;

namespace Ixberex
{
    /// <summary>
    /// A table's data file name (Resources/Table/&lt;name&gt;.txt) and the action that parses its bytes.
    /// </summary>
    public class TDTableMetaData
    {
        private readonly Action<byte[]> m_Parse;
        private readonly string m_Name;

        public TDTableMetaData(Action<byte[]> parse, string name)
        {
            m_Parse = parse;
            m_Name = name;
        }

        public Action<byte[]> parse
        {
            get { return m_Parse; }
        }

        public string name
        {
            get { return m_Name; }
        }
    }
}
