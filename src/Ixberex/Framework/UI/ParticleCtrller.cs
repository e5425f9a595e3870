/*
 * Plays the particle system on the same GameObject each time the object is enabled. After an
 * estimated lifetime it calls overCallback and hands the object to GameObjectPoolMgr.Recycle. The
 * countdown runs on the Timer singleton and is cancelled on disable. SetMaxTimeUseless turns the
 * countdown off and ResetMaxTimeUseful turns it back on.
 */
using System;
using UnityEngine;

namespace Ixberex
{
    public class ParticleCtrller : MonoBehaviour
    {
        public Action overCallback;

        private bool m_MaxTimeUseless = false;
        private int m_Timer = -1;

        private void OnEnable()
        {
            ParticleSystem ps = GetComponent<ParticleSystem>();
            if (ps != null)
            {
                ps.Play();
            }
            StartTimer();
        }

        private void OnDisable()
        {
            CancelTimer();
        }

        public void SetMaxTimeUseless()
        {
            m_MaxTimeUseless = true;
            CancelTimer();
        }

        public void ResetMaxTimeUseful()
        {
            m_MaxTimeUseless = false;
            StartTimer();
        }

        private void StartTimer()
        {
            CancelTimer();
            if (m_MaxTimeUseless || !gameObject.activeInHierarchy)
            {
                return;
            }

            // A looping system, or an object with no particle system, waits 2 s. Otherwise the
            // wait is start delay plus the longer of duration and start lifetime: delay 0.5,
            // duration 1 and lifetime 2 give 2.5 s.
            float maxTime = 2f;
            ParticleSystem ps = GetComponent<ParticleSystem>();
            if (ps != null && !ps.main.loop)
            {
                float length = ps.main.startDelayMultiplier + Mathf.Max(ps.main.duration, ps.main.startLifetimeMultiplier);
                if (length > 0f)
                {
                    maxTime = length;
                }
            }
            m_Timer = TMonoSingleton<Timer>.S.Post2Scale(OnMaxTimeOver, maxTime);
        }

        private void OnMaxTimeOver(int count)
        {
            m_Timer = -1;
            if (overCallback != null)
            {
                overCallback();
            }
            GameObjectPoolMgr.S.Recycle(gameObject);
        }

        private void CancelTimer()
        {
            if (m_Timer > 0 && !MonoSingleton.isApplicationQuit)
            {
                TMonoSingleton<Timer>.S.Cancel(m_Timer);
            }
            m_Timer = -1;
        }
    }
}
