// Stand-in for the Unity engine (part 8): Camera, Renderer, LineRenderer, ParticleSystem (no drawing: state only).
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;

        /// <summary>The first enabled camera on an active scene object.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject g in EngineLoop.s_Objects.ToArray())
                {
                    if (g.m_Destroyed || !g.activeInHierarchy)
                        continue;
                    Camera c = g.GetComponent<Camera>();
                    if (c != null && c.enabled)
                        return c;
                }
                return null;
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class LineRenderer : Renderer { }

    /// <summary>Playing lasts start delay + max(duration, lifetime) of game time unless looping or stopped.</summary>
    public class ParticleSystem : Component
    {
        [Serializable]
        public class MainModule
        {
            public bool loop = true;
            public float duration = 5f;
            public float startDelayMultiplier;
            public float startLifetimeMultiplier = 5f;
        }

        [Serializable]
        public class EmissionModule
        {
            public bool enabled = true;
            public float rateOverDistanceMultiplier;
        }

        public MainModule main = new MainModule();
        public EmissionModule emission = new EmissionModule();
        private bool m_Playing;
        private float m_PlayTime;

        public bool isPlaying
        {
            get
            {
                return m_Playing && (main.loop
                    || Time.time - m_PlayTime < main.startDelayMultiplier + Mathf.Max(main.duration, main.startLifetimeMultiplier));
            }
        }

        public void Play()
        {
            m_Playing = true;
            m_PlayTime = Time.time;
        }

        public void Stop() => m_Playing = false;

        public void Clear() { }
    }
}
