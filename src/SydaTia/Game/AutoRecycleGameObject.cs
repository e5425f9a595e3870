/*
 * Returns its GameObject to GameObjectPoolMgr a set delay after the object is enabled, using a
 * timer posted through the Timer singleton's Post2Scale. Setting delayTime restarts the countdown
 * with the new delay, and disabling the object cancels the pending timer.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class AutoRecycleGameObject : MonoBehaviour
    {
        [SerializeField]
        private float m_DelayTime = 1.0f;

        public float delayTime
        {
            get { return m_DelayTime; }
            set
            {
                m_DelayTime = value;
                StartTimer();
            }
        }

        /// <summary>
        /// Handle of the pending timer; -1 means none is scheduled, and CancelTimer sets it back to
        /// -1.
        /// </summary>
        int m_Timer = -1;

        void OnEnable()
        {
            StartTimer();
        }

        void StartTimer()
        {
            if (m_Timer > 0)
            {
                CancelTimer();
            }

            m_Timer = TMonoSingleton<Timer>.S.Post2Scale(OnTimerTick, m_DelayTime);
        }

        void OnTimerTick(int tick)
        {
            CancelTimer();

            GameObjectPoolMgr.S.Recycle(gameObject);
        }

        void OnDisable()
        {
            CancelTimer();
        }

        void CancelTimer()
        {
            if (MonoSingleton.isApplicationQuit)
                return;

            if (m_Timer > 0)
            {
                Timer.S.Cancel(m_Timer);
                m_Timer = -1;
            }
        }
    }
}
