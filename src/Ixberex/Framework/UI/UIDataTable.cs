/*
 * Registers panels by id and turns each registration into a Resources path for UIMgr. AddPanelData
 * stores the path and kind under the id, overwriting any earlier entry. resourcePath formats the
 * path with PageData.PREFIX_PATH for Child panels and with PanelData.PREFIX_PATH otherwise. It
 * then strips a leading Resources/, since Resources.Load takes paths relative to that folder.
 */
using System.Collections.Generic;

namespace Ixberex
{
    public static class UIDataTable
    {
        public enum EPanelDataType
        {
            Normal,
            Child,
        }

        private static Dictionary<object, PanelData> m_PanelDatas = new Dictionary<object, PanelData>();

        // No asset bundles here: panels always load from Resources.
        public static void SetABMode(bool abMode)
        {
        }

        public static void AddPanelData<T>(T uiId, object panelClass, string path, bool flag, EPanelDataType type = EPanelDataType.Normal)
        {
            m_PanelDatas[uiId] = new PanelData(path, type);
        }

        public static PanelData Get(object uiId)
        {
            PanelData data;
            // Ids are boxed dictionary keys, so an enum value matches only a registration of the
            // same enum type and value; a null id returns null.
            if (uiId != null && m_PanelDatas.TryGetValue(uiId, out data))
            {
                return data;
            }
            return null;
        }
    }

    public class PanelData
    {
        public static string PREFIX_PATH = "{0}";

        private readonly string m_Path;
        private readonly UIDataTable.EPanelDataType m_Type;

        public PanelData(string path, UIDataTable.EPanelDataType type)
        {
            m_Path = path;
            m_Type = type;
        }

        public string resourcePath
        {
            get
            {
                string prefix = m_Type == UIDataTable.EPanelDataType.Child ? PageData.PREFIX_PATH : PREFIX_PATH;
                string fullPath = string.Format(prefix ?? "{0}", m_Path);
                if (fullPath.StartsWith("Resources/"))
                {
                    fullPath = fullPath.Substring("Resources/".Length);
                }
                return fullPath;
            }
        }
    }

    public static class PageData
    {
        public static string PREFIX_PATH = "{0}";
    }
}
