using System;

namespace Ixberex
{
    /// <summary>
    /// Shows a short message on top (FloatMessagePanel) and prints it to stdout as
    /// "[FloatMessage] text".
    /// </summary>
    public class FloatMessage : TSingleton<FloatMessage>
    {
        public void ShowMsg(string msg)
        {
            Console.WriteLine("[FloatMessage] " + msg);
            TMonoSingleton<UIMgr>.S.OpenTopPanel(EngineUI.FloatMessagePanel, null, msg);
        }
    }
}
