/*
 * Ties one achievement recorder to the global event bus: RegisterHandler stores the recorder and
 * subscribes to achievement triggers. Each matching trigger adds to the recorder's progress and
 * rebroadcasts it as a checked event. The recorder must be set before events arrive.
 */
using UnityEngine;

namespace Ixberex
{
    public class CreditAchievementHandler
    {
        protected CreditAchieveRecorder m_DataRecord;

        protected virtual void RegisterEvent()
        {
            TSingleton<EventSystem>.S.Register(CreditEventID.OnCreditAchievementTrigger, OnEventTrigger);
        }

        protected virtual void UnRegisterEvent()
        {
            TSingleton<EventSystem>.S.UnRegister(CreditEventID.OnCreditAchievementTrigger, OnEventTrigger);
        }

        /// <summary>
        /// The payload is (typeId, optional amount), and both are parsed from strings, so
        /// non-numeric values throw. For example, args (3, 5) add 5 to a recorder whose conf typeId
        /// is 3, and args (3) add 1.
        /// </summary>
        protected virtual void OnEventTrigger(int key, params object[] args)
        {
            if (args == null || args.Length == 0)
                return;
            
            if(int.Parse(args[0].ToString()) == m_DataRecord.GetConf().typeId)
            {
                int addVal = 1;
                if (args.Length > 1)
                {
                    addVal = int.Parse(args[1].ToString());
                }
                m_DataRecord.AddCurrent(addVal);
                TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditAchievementChecked, m_DataRecord);
            }
        }

        public void RegisterHandler(CreditAchieveRecorder data)
        {
            m_DataRecord = data;

            RegisterEvent();
        }

        public void UnRegisterHandler()
        {
            UnRegisterEvent();
        }
    }


}
