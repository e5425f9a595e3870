/*
 * Counts play time: a repeating timer sends a CheckPlayTime event, and this handler receives it
 * and adds one to the recorder. Once the recorder reports completion, the timer is cancelled.
 */
using UnityEngine;

namespace Ixberex
{
    public class CreditTaskHandler_CheckPlayTime : CreditTaskHandler
    {
        private int m_PlayTimer = -1;

        protected override void RegisterEvent()
        {
            m_TaskId = CreditTaskType.CheckPlayTime;
            base.RegisterEvent();
            // Cancels any timer left from an earlier registration so that timers do not stack.
            CleanTimer();
            m_PlayTimer = TMonoSingleton<Timer>.S.Post2Really(this.OnTimerOneMinute, 60, -1);
        }

        protected override void OnEventTrigger(int key, params object[] args)
        {
            m_Recorder.AddCurrent(1);
            base.OnEventTrigger(key, args);
        }

        protected override void UnRegisterEvent()
        {
            base.UnRegisterEvent();
            CleanTimer();
        }

        private void CleanTimer()
        {
            // Only a positive id is treated as a running timer; -1 marks that none is running.
            if (m_PlayTimer > 0)
            {
                TMonoSingleton<Timer>.S.Cancel(m_PlayTimer);
                m_PlayTimer = -1;
            }
        }

        /// <summary>
        /// 计算玩家游戏时间
        /// </summary>
        /// <param name="count"></param>
        private void OnTimerOneMinute(int count)
        {
            if (m_Recorder.completed)
            {
                CleanTimer();
                return;
            }
            TSingleton<EventSystem>.S.Send<CreditTaskType>(CreditTaskType.CheckPlayTime);
        }
    }
}
