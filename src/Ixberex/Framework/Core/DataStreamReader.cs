/*
 * Reads UTF-8 tab-separated table text. The first non-blank line is the header and later non-blank
 * lines are rows, walked by a cursor cell by cell. Callers map header names to codes with
 * GetFieldIndex, then loop on MoreFieldOnRow and read the current cell with ReadString, ReadInt or
 * ReadFloat.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Ixberex
{
    // MoreFieldOnRow gives the next column index, -1 at the row's end (the next call starts the next row).
    public class DataStreamReader
    {
        private readonly string[] m_Heads;
        private readonly List<string[]> m_Rows = new List<string[]>();

        private int m_Row = 0;
        private int m_Col = -1;
        private bool m_RowEnded = false;

        public DataStreamReader(byte[] data)
        {
            string text = data == null ? "" : Encoding.UTF8.GetString(data);
            // Without stripping the byte-order mark, the first header name would carry it and
            // never match a lookup key.
            if (text.Length > 0 && text[0] == '\uFEFF')
            {
                text = text.Substring(1);
            }

            string[] lines = text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                // Also accepts CRLF line endings.
                string line = lines[i].TrimEnd('\r');
                // Whitespace-only lines are skipped everywhere, including before the header.
                if (line.Trim().Length == 0)
                {
                    continue;
                }

                string[] cells = line.Split('\t');
                if (m_Heads == null)
                {
                    // Only header cells are trimmed. ReadString returns data cells untrimmed,
                    // while ReadInt and ReadFloat trim them themselves.
                    for (int j = 0; j < cells.Length; j++)
                    {
                        cells[j] = cells[j].Trim();
                    }

                    m_Heads = cells;
                }
                else
                {
                    m_Rows.Add(cells);
                }
            }

            if (m_Heads == null)
            {
                // Empty input gives no header and no rows, so MoreFieldOnRow returns -1 at once.
                m_Heads = new string[0];
            }
        }

        public int GetRowCount()
        {
            return m_Rows.Count;
        }

        public int[] GetFieldIndex(Dictionary<string, int> heads)
        {
            int[] index = new int[m_Heads.Length];
            for (int i = 0; i < m_Heads.Length; i++)
            {
                int code;
                index[i] = heads != null && heads.TryGetValue(m_Heads[i], out code) ? code : -1;
            }

            return index;
        }

        public int MoreFieldOnRow()
        {
            // The row advances on the call after the one that returned -1. For a two-cell row the
            // calls give 0, 1, -1, and the next call returns 0 on the following row. After the
            // last row, every call returns -1.
            if (m_RowEnded)
            {
                m_RowEnded = false;
                m_Row++;
                m_Col = -1;
            }

            if (m_Row >= m_Rows.Count)
            {
                return -1;
            }

            m_Col++;
            // A row shorter than the header ends early. Cells beyond the header's width are
            // ignored.
            if (m_Col >= m_Rows[m_Row].Length || m_Col >= m_Heads.Length)
            {
                m_RowEnded = true;
                return -1;
            }

            return m_Col;
        }

        public string ReadString()
        {
            // Before the first MoreFieldOnRow, after the rows run out, or on a missing cell, the
            // result is "".
            if (m_Row >= m_Rows.Count || m_Col < 0 || m_Col >= m_Rows[m_Row].Length)
            {
                return "";
            }

            return m_Rows[m_Row][m_Col];
        }

        public int ReadInt()
        {
            string cell = ReadString().Trim();
            if (cell.Length == 0)
            {
                return 0;
            }

            int value;
            if (int.TryParse(cell, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }

            double d;
            // A fractional value falls back to double and is truncated: "12.9" reads as 12 and
            // "1e3" as 1000.
            if (double.TryParse(cell, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                return (int)d;
            }

            Log.w("DataStreamReader: not an int: " + cell);
            return 0;
        }

        public float ReadFloat()
        {
            string cell = ReadString().Trim();
            if (cell.Length == 0)
            {
                return 0f;
            }

            float value;
            if (float.TryParse(cell, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }

            Log.w("DataStreamReader: not a float: " + cell);
            return 0f;
        }
    }
}
