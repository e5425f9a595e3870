/*
 * Adds one to the recorder for each CheckAdShow event, then lets the base class broadcast the
 * check.
 */
using UnityEngine;

namespace Ixberex
{
    public class CreditTaskHandler_CheckAdShow : CreditTaskHandler
    {
        protected override void RegisterEvent()
        {
            m_TaskId = CreditTaskType.CheckAdShow;
            base.RegisterEvent();
        }

        protected override void OnEventTrigger(int key, params object[] args)
        {
            m_Recorder.AddCurrent(1);
            base.OnEventTrigger(key, args);
        }
    }
}
