// Stands in for EZ Camera Shake (EZCameraShake): shake instances with fades, summed into the transform each LateUpdate.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShakeInstance
    {
        public float Magnitude;
        public float Roughness;
        public float ScaleMagnitude = 1f;
        public float ScaleRoughness = 1f;
        public Vector3 PositionInfluence;
        public Vector3 RotationInfluence;
        public bool DeleteOnInactive = true;

        private float m_Fade;
        private float m_FadeTarget = 1f;
        private float m_FadeSpeed;
        private float m_FadeOutTime = -1f;
        private float m_Tick;
        private float m_Seed;

        public CameraShakeInstance(float magnitude, float roughness, float fadeInTime)
        {
            Magnitude = magnitude;
            Roughness = roughness;
            m_Seed = (float)new System.Random().NextDouble() * 1000f;
            StartFadeIn(fadeInTime);
        }

        /// <summary>Faded out and not fading in again.</summary>
        public bool isInactive
        {
            get { return m_Fade <= 0f && m_FadeTarget <= 0f; }
        }

        public void StartFadeIn(float time)
        {
            m_FadeTarget = 1f;
            m_FadeSpeed = time > 0f ? 1f / time : float.MaxValue;
        }

        public void StartFadeOut(float time)
        {
            m_FadeTarget = 0f;
            m_FadeSpeed = time > 0f ? 1f / time : float.MaxValue;
            m_FadeOutTime = -1f;
        }

        /// <summary>A one-shot instance: fades in, then out over fadeOutTime once fully in.</summary>
        internal void FadeOutWhenIn(float fadeOutTime)
        {
            m_FadeOutTime = fadeOutTime;
        }

        /// <summary>Advances the fade and the noise; returns the noise in -1..1 scaled by magnitude and fade.</summary>
        internal Vector3 UpdateShake(float dt)
        {
            m_Fade = m_Fade < m_FadeTarget ? Math.Min(m_FadeTarget, m_Fade + m_FadeSpeed * dt) : Math.Max(m_FadeTarget, m_Fade - m_FadeSpeed * dt);
            if (m_Fade >= 1f && m_FadeOutTime >= 0f)
            {
                StartFadeOut(m_FadeOutTime);
            }
            m_Tick += dt * Roughness * ScaleRoughness;
            float amount = Magnitude * ScaleMagnitude * m_Fade;
            return new Vector3(Noise(m_Tick, m_Seed), Noise(m_Tick, m_Seed + 37f), Noise(m_Tick, m_Seed + 71f)) * amount;
        }

        private static float Noise(float t, float seed)
        {
            return (float)(0.6 * Math.Sin(t * 1.7 + seed) + 0.4 * Math.Sin(t * 3.1 + seed * 1.3));
        }
    }

    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;

        public Vector3 DefaultPosInfluence = new Vector3(0.15f, 0.15f, 0.15f);
        public Vector3 DefaultRotInfluence = new Vector3(1f, 1f, 1f);

        private List<CameraShakeInstance> m_Instances = new List<CameraShakeInstance>();
        private Vector3 m_PosOffset;
        private Vector3 m_RotOffset;
        private bool m_HasOffset;

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        /// <summary>A sustained shake that stays until faded out (and is kept while DeleteOnInactive is false).</summary>
        public CameraShakeInstance StartShake(float magnitude, float roughness, float fadeInTime)
        {
            CameraShakeInstance shake = new CameraShakeInstance(magnitude, roughness, fadeInTime);
            shake.PositionInfluence = DefaultPosInfluence;
            shake.RotationInfluence = DefaultRotInfluence;
            m_Instances.Add(shake);
            return shake;
        }

        public CameraShakeInstance ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            CameraShakeInstance shake = StartShake(magnitude, roughness, fadeInTime);
            shake.DeleteOnInactive = true;
            shake.FadeOutWhenIn(fadeOutTime);
            return shake;
        }

        /// <summary>Moves the transform from its rest pose (the pose less last frame's offset) by the summed shakes.</summary>
        private void LateUpdate()
        {
            Vector3 pos = new Vector3(0f, 0f, 0f);
            Vector3 rot = new Vector3(0f, 0f, 0f);
            bool active = false;
            for (int i = m_Instances.Count - 1; i >= 0; --i)
            {
                CameraShakeInstance shake = m_Instances[i];
                Vector3 noise = shake.UpdateShake(Time.deltaTime);
                if (shake.isInactive && shake.DeleteOnInactive)
                {
                    m_Instances.RemoveAt(i);
                    continue;
                }
                active |= !shake.isInactive;
                pos += Mul(noise, shake.PositionInfluence);
                rot += Mul(noise, shake.RotationInfluence);
            }
            if (!active && !m_HasOffset)
            {
                return;
            }
            transform.localPosition = transform.localPosition - m_PosOffset + pos;
            transform.localEulerAngles = transform.localEulerAngles - m_RotOffset + rot;
            m_PosOffset = pos;
            m_RotOffset = rot;
            m_HasOffset = active;
        }

        private static Vector3 Mul(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }
    }
}
