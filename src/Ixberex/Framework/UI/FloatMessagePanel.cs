using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    /// <summary>
    /// Shows the message it is opened with and closes itself after 2 s of game time; a new message
    /// while open replaces the text and starts the 2 s again.
    /// </summary>
    public class FloatMessagePanel : AbstractPanel
    {
        private const float SHOW_TIME = 2f;

        [SerializeField]
        private Text m_TxtMsg;

        private int m_Timer = -1;

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            string msg = (args != null && args.Length > 0 && args[0] != null) ? args[0].ToString() : "";
            if (m_TxtMsg != null)
            {
                m_TxtMsg.text = msg;
            }

            CancelTimer();
            m_Timer = TMonoSingleton<Timer>.S.Post2Scale(OnShowTimeOver, SHOW_TIME);
        }

        protected override void OnClose()
        {
            base.OnClose();
            CancelTimer();
        }

        private void OnShowTimeOver(int count)
        {
            m_Timer = -1;
            CloseSelfPanel();
        }

        private void CancelTimer()
        {
            if (m_Timer > 0)
            {
                if (!MonoSingleton.isApplicationQuit)
                {
                    TMonoSingleton<Timer>.S.Cancel(m_Timer);
                }
                m_Timer = -1;
            }
        }
    }
}
