/*
 * Tracks one credit achievement's progress against the integer goal read from its config, marks it
 * complete with an event at most once, and can override the config's point value.
 */
using SydaTia.Game;

namespace Ixberex
{
    public class CreditAchieveRecorder : DataDirtyHandler
    {
        public int id;
        public string portId;
        /// <summary>
        /// -1 means no override, so GetPtNum falls back to the config value; UpdatePt sets the
        /// override.
        /// </summary>
        public int ptNum = -1;
        public int current;
        public int goal;
        public bool completed;
        TDCreditAchievement m_Conf;
        CreditAchievementHandler m_Handler;

        public TDCreditAchievement GetConf()
        {
            return m_Conf;
        }

        public CreditAchievementHandler GetHandler()
        {
            return m_Handler;
        }

        public int GetPtNum()
        {
            if (ptNum < 0) return m_Conf.ptNum;
            return ptNum;
        }

        public float GetCurProgress()
        {
            // Not capped: current 5 with goal 4 gives 1.25.
            return current * 1.0f / goal;
        }

        public void AddCurrent(int val)
        {
            if (val == 0) return;
            current += val;
            // Only the first crossing sends the reached event; Complete sets the same state
            // without sending one.
            if (!completed && current >= goal)
            {
                completed = true;
                TSingleton<EventSystem>.S.Send<CreditEventID>(CreditEventID.OnCreditAchievementReached, m_Conf.serverId);
            }

            SetDataDirty();
        }

        public void Complete()
        {
            current = goal;
            completed = true;
            SetDataDirty();
        }

        public void UpdatePt(int pt)
        {
            ptNum = pt;
            SetDataDirty();
        }

        public void BindConf(TDCreditAchievement conf)
        {
            m_Conf = conf;
            id = conf.id;
            goal = int.Parse(conf.questGoal);
            // A handler is only created for achievements that are not yet complete.
            if (!completed)
            {
                m_Handler = new CreditAchievementHandler();
                m_Handler.RegisterHandler(this);
            }

            SetDataDirty();
        }
    }
}
