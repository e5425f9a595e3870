using System;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Loads tables: each one's TextAsset "Table/&lt;name&gt;" goes to its parse action. A missing file or a
    /// failing parse is logged and the other tables still load.
    /// </summary>
    public static class TableModule
    {
        public const string TABLE_FOLDER = "Table/";

        public static void LoadTables(TDTableMetaData[] tables)
        {
            if (tables == null)
            {
                return;
            }

            for (int i = 0; i < tables.Length; i++)
            {
                LoadTable(tables[i]);
            }
        }

        public static bool LoadTable(TDTableMetaData table)
        {
            if (table == null || table.parse == null)
            {
                return false;
            }

            TextAsset asset = Resources.Load<TextAsset>(TABLE_FOLDER + table.name);
            if (asset == null)
            {
                Log.e("Table file not found: " + TABLE_FOLDER + table.name);
                return false;
            }

            try
            {
                table.parse(asset.bytes);
                return true;
            }
            catch (Exception e)
            {
                Log.e("Parse table " + table.name + " failed: " + e);
                return false;
            }
        }
    }
}
