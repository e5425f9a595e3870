using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// The registered panels: each panel id (a value of any enum) with the prefab path it opens.
    /// Ids of different enums never collide, as boxed enums compare their type too.
    /// </summary>
    public static class UIDataTable
    {
        public enum EPanelDataType
        {
            Normal,
            Child,
        }

        private static bool m_ABMode = false;
        private static Dictionary<object, PanelData> m_PanelDatas = new Dictionary<object, PanelData>();

        public static bool isABMode
        {
            get { return m_ABMode; }
        }

        /// <summary>
        /// Only recorded: there are no asset bundles here, panels always load from Resources.
        /// </summary>
        public static void SetABMode(bool abMode)
        {
            m_ABMode = abMode;
        }

        public static void AddPanelData<T>(T uiId, object panelClass, string path, bool flag, EPanelDataType type = EPanelDataType.Normal)
        {
            m_PanelDatas[uiId] = new PanelData(uiId, panelClass, path, flag, type, m_ABMode);
        }

        public static PanelData Get(object uiId)
        {
            PanelData data;
            if (uiId != null && m_PanelDatas.TryGetValue(uiId, out data))
            {
                return data;
            }
            return null;
        }
    }

    /// <summary>
    /// One registered panel. Normal panels use PanelData.PREFIX_PATH, Child ones PageData.PREFIX_PATH.
    /// </summary>
    public class PanelData
    {
        public static string PREFIX_PATH = "{0}";

        public readonly object uiId;
        public readonly object panelClass;
        public readonly string path;
        public readonly bool flag;
        public readonly UIDataTable.EPanelDataType type;
        public readonly bool isABMode;

        public PanelData(object uiId, object panelClass, string path, bool flag, UIDataTable.EPanelDataType type, bool isABMode)
        {
            this.uiId = uiId;
            this.panelClass = panelClass;
            this.path = path;
            this.flag = flag;
            this.type = type;
            this.isABMode = isABMode;
        }

        /// <summary>
        /// The path for Resources.Load: the prefix format applied, a leading "Resources/" removed.
        /// </summary>
        public string resourcePath
        {
            get
            {
                string prefix = type == UIDataTable.EPanelDataType.Child ? PageData.PREFIX_PATH : PREFIX_PATH;
                string fullPath = string.Format(prefix ?? "{0}", path);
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
