/*
 * Loads data tables from TextAsset files under Resources/Table and hands their bytes to the
 * per-table parse callbacks held in TDTableMetaData. LoadTables walks the array in order. A
 * missing file or a parser exception goes to Log.e and the loop moves on to the next table.
 * ParseKeyValues is one such parser: it fills a string dictionary from rows with Id and Value
 * columns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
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

    public static class TableModule
    {
        public static void LoadTables(TDTableMetaData[] tables)
        {
            foreach (TDTableMetaData table in tables)
            {
                TextAsset asset = Resources.Load<TextAsset>("Table/" + table.name);
                if (asset == null)
                {
                    Log.e("Table file not found: Table/" + table.name);
                    continue;
                }

                try
                {
                    table.parse(asset.bytes);
                }
                catch (Exception e)
                {
                    Log.e("Parse table " + table.name + " failed: " + e);
                }
            }
        }

        public static void ParseKeyValues(byte[] fileData, Dictionary<string, string> table, string tableName)
        {
            // Cleared first, so a parse replaces earlier content rather than merging with it.
            table.Clear();
            DataStreamReader reader = new DataStreamReader(fileData);
            int rowCount = reader.GetRowCount();
            // fieldIndex is indexed by the column number that MoreFieldOnRow returns, and its
            // entry is compared to 0 for Id and 1 for Value; a column with any other entry is left
            // unread.
            int[] fieldIndex = reader.GetFieldIndex(new Dictionary<string, int> { { "Id", 0 }, { "Value", 1 } });
            for (int i = 0; i < rowCount; i++)
            {
                string id = null;
                string value = null;
                // Reads fields of the current row until MoreFieldOnRow returns -1; a row without a
                // Value field keeps value null.
                while (true)
                {
                    int num = reader.MoreFieldOnRow();
                    if (num == -1)
                    {
                        break;
                    }

                    if (fieldIndex[num] == 0)
                    {
                        id = reader.ReadString();
                    }
                    else if (fieldIndex[num] == 1)
                    {
                        value = reader.ReadString();
                    }
                }

                // Rows with a null or empty Id are dropped. A repeated Id keeps the first row: two
                // rows with Id "A" leave table["A"] holding the earlier row's value.
                if (string.IsNullOrEmpty(id))
                {
                    continue;
                }

                if (table.ContainsKey(id))
                {
                    Log.e(string.Format("Invaild,  {0}Table Id already exists {1}", tableName, id));
                    continue;
                }

                table.Add(id, value);
            }

            Log.i("Parse Success " + tableName);
        }
    }
}
