/*
 * Shows the away time. The first open argument is turned into whole seconds and formatted into the
 * OfflineTime language text, and the close button shuts the panel.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// Tells how long the player was away; opened with the seconds as its first argument.
    /// </summary>
    public class OfflinePanel : AbstractPanel
    {
        [SerializeField]
        private Text m_TxtTime;

        [SerializeField]
        private Button m_BtnClose;

        protected override void OnUIInit()
        {
            m_BtnClose.onClick.AddListener(OnClickClose);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            int seconds = 0;
            if (args != null && args.Length > 0 && args[0] != null)
            {
                // A missing, null or non-numeric argument shows 0, since TryParse writes 0 on
                // failure; for example "12.5" gives 0.
                int.TryParse(args[0].ToString(), out seconds);
            }
            m_TxtTime.text = string.Format(TDLanguageTable.Get("OfflineTime"), seconds);
        }

        private void OnClickClose()
        {
            CloseSelfPanel();
        }
    }
}
