using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The merge board view. On open it hands its board and its piece template to MergeMgr, which
    /// fills the board from the save.
    /// </summary>
    public class GamingPanel : AbstractPanel
    {
        [SerializeField]
        private DragnDropContainer m_Container;

        [SerializeField]
        private DragnDropItem m_ItemTemplate;

        private bool m_Registered;

        protected override void OnUIInit()
        {
            // The template is only cloned, never shown.
            m_ItemTemplate.gameObject.SetActive(false);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            if (m_Registered)
            {
                return;
            }
            m_Registered = true;
            TSingleton<MergeMgr>.S.RegisterDragnDrop(m_Container, m_ItemTemplate);
        }

        protected override void OnClose()
        {
            base.OnClose();
            m_Registered = false;
        }
    }
}
