using System;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// On enable plays the object's ParticleSystem and, after its max time (the system's length,
    /// else 2 s of game time), calls overCallback and recycles the object to its pool.
    /// SetMaxTimeUseless stops that until ResetMaxTimeUseful.
    /// </summary>
    public class ParticleCtrller : MonoBehaviour
    {
        private const float DEFAULT_MAX_TIME = 2f;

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
            m_Timer = TMonoSingleton<Timer>.S.Post2Scale(OnMaxTimeOver, GetMaxTime());
        }

        private float GetMaxTime()
        {
            ParticleSystem ps = GetComponent<ParticleSystem>();
            if (ps != null && !ps.main.loop)
            {
                float length = ps.main.startDelayMultiplier + Mathf.Max(ps.main.duration, ps.main.startLifetimeMultiplier);
                if (length > 0f)
                {
                    return length;
                }
            }
            return DEFAULT_MAX_TIME;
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
