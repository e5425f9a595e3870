/*
 * Shows a short message panel. FloatMessage.ShowMsg writes the text to the console and opens
 * FloatMessagePanel on the top layer with the message as its argument. The panel shows the first
 * argument and closes itself after 2 s of scaled time; reopening it while shown restarts the
 * countdown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class FloatMessage : TSingleton<FloatMessage>
    {
        public void ShowMsg(string msg)
        {
            Console.WriteLine("[FloatMessage] " + msg);
            TMonoSingleton<UIMgr>.S.OpenTopPanel(EngineUI.FloatMessagePanel, null, msg);
        }
    }

    public class FloatMessagePanel : AbstractPanel
    {
        [SerializeField]
        private Text m_TxtMsg;

        private int m_Timer = -1;

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            if (m_TxtMsg != null)
            {
                m_TxtMsg.text = args.Length > 0 && args[0] != null ? args[0].ToString() : "";
            }

            CancelTimer();
            m_Timer = TMonoSingleton<Timer>.S.Post2Scale(OnShowTimeOver, 2f);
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
            // Timer ids start at 1, so -1 means no timer. The Timer singleton is left alone during
            // quit, since reading S then could create a new one.
            if (m_Timer > 0 && !MonoSingleton.isApplicationQuit)
            {
                TMonoSingleton<Timer>.S.Cancel(m_Timer);
            }
            m_Timer = -1;
        }
    }
}
