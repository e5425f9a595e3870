/*
 * Base for task handlers that each listen for one CreditTaskType event. RegisterDataRecorder
 * stores the recorder and subscribes, each event broadcasts OnCreditTaskChecked with that
 * recorder, and UnRegisterHandler unsubscribes.
 */
using UnityEngine;

namespace Ixberex
{
    public class CreditTaskHandler
    {
        protected CreditTaskRecorder m_Recorder;
        protected CreditTaskType m_TaskId;
        /// <summary>
        /// m_TaskId is not set in this class; subclasses assign it before calling this, because
        /// registration is keyed on it.
        /// </summary>
        protected virtual void RegisterEvent()
        {
            TSingleton<EventSystem>.S.Register<CreditTaskType>(m_TaskId, this.OnEventTrigger);
        }

        protected virtual void UnRegisterEvent()
        {
            TSingleton<EventSystem>.S.UnRegister<CreditTaskType>(m_TaskId, this.OnEventTrigger);
        }

        protected virtual void LoadCurrentNum()
        {

        }

        protected virtual void OnEventTrigger(int key, params object[] args)
        {
            TSingleton<EventSystem>.S.Send<CreditEventID>(CreditEventID.OnCreditTaskChecked, m_Recorder);
        }

        public void RegisterDataRecorder(CreditTaskRecorder r)
        {
            m_Recorder = r;
            RegisterEvent();
        }

        public void UnRegisterHandler()
        {
            UnRegisterEvent();
        }
    }
}
