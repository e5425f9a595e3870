// Stands in for DoozyUI: UIElement and the UIEffect fields the game sets; registration is only recorded.
using System.Collections.Generic;
using UnityEngine;

namespace DoozyUI
{
    public class UIElement : MonoBehaviour
    {
    }

    public class UIEffect : MonoBehaviour
    {
        /// <summary>Effects that called RegisterToUIManager.</summary>
        public static readonly List<UIEffect> registered = new List<UIEffect>();

        public UIElement targetUIElement;
        public bool useCustomOrderInLayer;
        public bool useCustomSortingLayerName;
        public string customSortingLayerName;
        public int customOrderInLayer;

        public void RegisterToUIManager()
        {
            if (!registered.Contains(this))
            {
                registered.Add(this);
            }
        }
    }
}
