// Stands in for EZ Camera Shake (EZCameraShake): shake instances with fades, summed into the transform each LateUpdate.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShakeInstance
    {
        public float ScaleMagnitude = 1f;
        public float ScaleRoughness = 1f;
        public Vector3 PositionInfluence;
        public Vector3 RotationInfluence;
        public bool DeleteOnInactive = true;
        // A one-shot's fade out time, once fully in.
        internal float fadeOutTime = -1f;

        private float m_Magnitude;
        private float m_Roughness;
        private float m_Fade;
        private float m_FadeTarget;
        private float m_FadeSpeed;
        private float m_Tick;

        public CameraShakeInstance(float magnitude, float roughness, float fadeInTime)
        {
            m_Magnitude = magnitude;
            m_Roughness = roughness;
            StartFadeIn(fadeInTime);
        }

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
            fadeOutTime = -1f;
        }

        // Advances the fade and returns the noise scaled by magnitude and fade.
        internal Vector3 UpdateShake(float dt)
        {
            m_Fade = m_Fade < m_FadeTarget ? Math.Min(m_FadeTarget, m_Fade + m_FadeSpeed * dt) : Math.Max(m_FadeTarget, m_Fade - m_FadeSpeed * dt);
            if (m_Fade >= 1f && fadeOutTime >= 0f)
                StartFadeOut(fadeOutTime);
            m_Tick += dt * m_Roughness * ScaleRoughness;
            float amount = m_Magnitude * ScaleMagnitude * m_Fade;
            // Sine waves at fixed frequency ratios stand in for EZ Camera Shake's Perlin noise, so
            // the motion here repeats regularly for a given roughness.
            return new Vector3((float)Math.Sin(m_Tick * 1.7), (float)Math.Sin(m_Tick * 2.3 + 1), (float)Math.Sin(m_Tick * 3.1 + 2)) * amount;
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
        private bool m_Shaking;

        private void Awake()
        {
            Instance = this;
        }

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
            shake.fadeOutTime = fadeOutTime;
            return shake;
        }

        // Moves the transform from its rest pose by the summed shakes.
        private void LateUpdate()
        {
            Vector3 pos = Vector3.zero;
            Vector3 rot = Vector3.zero;
            bool shaking = false;
            foreach (CameraShakeInstance shake in m_Instances.ToArray())
            {
                Vector3 noise = shake.UpdateShake(Time.deltaTime);
                if (shake.isInactive && shake.DeleteOnInactive)
                    m_Instances.Remove(shake);
                shaking |= !shake.isInactive;
                pos += Mul(noise, shake.PositionInfluence);
                rot += Mul(noise, shake.RotationInfluence);
            }
            if (shaking || m_Shaking)
            {
                // Only last frame's offset is taken back, so other moves made to the transform in
                // between are kept; EZ Camera Shake instead sets the pose from its rest offsets
                // each frame.
                transform.localPosition = transform.localPosition - m_PosOffset + pos;
                transform.localEulerAngles = transform.localEulerAngles - m_RotOffset + rot;
                m_PosOffset = pos;
                m_RotOffset = rot;
                m_Shaking = shaking;
            }
        }

        private static Vector3 Mul(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }
    }
}
