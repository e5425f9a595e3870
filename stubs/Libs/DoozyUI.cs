// Stands in for DoozyUI: UIElement and the UIEffect fields the game sets; there is no UI manager to register with.
using UnityEngine;

namespace DoozyUI
{
    public class UIElement : MonoBehaviour
    {
    }

    public class UIEffect : MonoBehaviour
    {
        public UIElement targetUIElement;
        public bool useCustomOrderInLayer;
        public bool useCustomSortingLayerName;
        public string customSortingLayerName;
        public int customOrderInLayer;

        public void RegisterToUIManager()
        {
        }
    }
}
