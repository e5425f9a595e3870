// Stands in for DOTween (DG.Tweening): the shortcuts and tween settings the game calls, run over the frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutQuad,
        InOutCubic,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental,
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
    }

    /// <summary>
    /// One running tween over a few float channels. Start values are read when the tween starts
    /// (after its delay); the runner advances it by Time.deltaTime each frame.
    /// </summary>
    public class Tween
    {
        private Component m_Target;
        private GameObject m_Owner;
        private Func<float[]> m_Getter;
        private Action<float[]> m_Setter;
        private float[] m_End;
        private bool m_ShortAngles;
        private float[] m_Start;
        private float[] m_Change;
        private float m_Duration;
        private float m_Delay;
        private float m_Elapsed;
        private int m_Loops = 1;
        private int m_LoopsDone;
        private bool m_Backward;
        private LoopType m_LoopType;
        private Ease m_Ease = Ease.OutQuad;
        private Action m_OnUpdate;
        private Action m_OnComplete;
        private bool m_Started;
        private bool m_Killed;

        internal Tween(Component target, Func<float[]> getter, Action<float[]> setter, float[] end, float duration, bool shortAngles = false)
        {
            m_Target = target;
            m_Owner = target.gameObject;
            m_Getter = getter;
            m_Setter = setter;
            m_End = end;
            m_Duration = duration;
            m_ShortAngles = shortAngles;
            DOTweenRunner.Add(this);
        }

        internal bool isDead
        {
            get { return m_Killed || m_Target == null; }
        }

        public Tween OnUpdate(Action action)
        {
            m_OnUpdate = action;
            return this;
        }

        public Tween OnComplete(Action action)
        {
            m_OnComplete = action;
            return this;
        }

        public Tween SetEase(Ease ease)
        {
            m_Ease = ease;
            return this;
        }

        public Tween SetDelay(float delay)
        {
            m_Delay = delay;
            return this;
        }

        public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            m_Loops = loops;
            m_LoopType = loopType;
            return this;
        }

        internal void Kill()
        {
            m_Killed = true;
        }

        internal bool BelongsTo(Component target)
        {
            return ReferenceEquals(m_Target, target) || ReferenceEquals(m_Owner, target.gameObject);
        }

        internal void Step(float dt)
        {
            if (m_Delay > 0)
            {
                m_Delay -= dt;
                if (m_Delay > 0)
                {
                    return;
                }
                dt = -m_Delay;
            }
            if (!m_Started)
            {
                m_Started = true;
                m_Start = m_Getter();
                m_Change = new float[m_Start.Length];
                for (int i = 0; i < m_Start.Length; ++i)
                {
                    m_Change[i] = m_ShortAngles ? DeltaAngle(m_Start[i], m_End[i]) : m_End[i] - m_Start[i];
                }
            }
            m_Elapsed += dt;
            bool complete = false;
            while (m_Elapsed >= m_Duration)
            {
                Apply(1f);
                ++m_LoopsDone;
                if (m_Loops >= 0 && m_LoopsDone >= m_Loops || m_Duration <= 0)
                {
                    complete = true;
                    break;
                }
                m_Elapsed -= m_Duration;
                if (m_LoopType == LoopType.Incremental)
                {
                    for (int i = 0; i < m_Start.Length; ++i)
                    {
                        m_Start[i] += m_Change[i];
                    }
                }
                else if (m_LoopType == LoopType.Yoyo)
                {
                    m_Backward = !m_Backward;
                }
            }
            if (!complete)
            {
                Apply(m_Elapsed / m_Duration);
            }
            if (m_OnUpdate != null)
            {
                m_OnUpdate();
            }
            if (complete)
            {
                m_Killed = true;
                if (m_OnComplete != null)
                {
                    m_OnComplete();
                }
            }
        }

        private void Apply(float t)
        {
            float e = Evaluate(m_Ease, m_Backward ? 1f - t : t);
            float[] value = new float[m_Start.Length];
            for (int i = 0; i < value.Length; ++i)
            {
                value[i] = m_Start[i] + m_Change[i] * e;
            }
            m_Setter(value);
        }

        private static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InOutCubic:
                    if (t < 0.5f)
                    {
                        return 4f * t * t * t;
                    }
                    float u = 2f * t - 2f;
                    return 0.5f * u * u * u + 1f;
                default:
                    return t * (2f - t);
            }
        }

        private static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d < -180f)
            {
                d += 360f;
            }
            return d;
        }
    }

    /// <summary>
    /// Hidden behaviour on a "[DOTween]" object that advances every live tween each frame.
    /// </summary>
    internal class DOTweenRunner : MonoBehaviour
    {
        private static DOTweenRunner s_Runner;
        private static readonly List<Tween> s_Tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (s_Runner == null)
            {
                s_Tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_Runner = go.AddComponent<DOTweenRunner>();
            }
            s_Tweens.Add(tween);
        }

        internal static int Kill(Component target)
        {
            int count = 0;
            foreach (Tween tween in s_Tweens)
            {
                if (!tween.isDead && tween.BelongsTo(target))
                {
                    tween.Kill();
                    ++count;
                }
            }
            return count;
        }

        private void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween tween in s_Tweens.ToArray())
            {
                if (tween.isDead)
                {
                    continue;
                }
                try
                {
                    tween.Step(dt);
                }
                catch (Exception e)
                {
                    tween.Kill();
                    Debug.LogException(e);
                }
            }
            s_Tweens.RemoveAll(t => t.isDead);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tween(target, () => V3(target.eulerAngles), v => target.eulerAngles = new Vector3(v[0], v[1], v[2]),
                V3(endValue), duration, mode == RotateMode.Fast);
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tween(target, () => V3(target.localScale), v => target.localScale = new Vector3(v[0], v[1], v[2]), V3(endValue), duration);
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tween(target, () => V3(target.localPosition), v => target.localPosition = new Vector3(v[0], v[1], v[2]), V3(endValue), duration);
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tween(target, () => new float[] { target.localPosition.y }, v =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(p.x, v[0], p.z);
            }, new float[] { endValue }, duration);
        }

        public static Tween DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tween(target, () => new float[] { target.color.a }, v =>
            {
                Color c = target.color;
                c.a = v[0];
                target.color = c;
            }, new float[] { endValue }, duration);
        }

        public static Tween DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return new Tween(target, () => new float[] { target.orthographicSize }, v => target.orthographicSize = v[0], new float[] { endValue }, duration);
        }

        /// <summary>
        /// Kills the tweens of this component and of every other component of its GameObject
        /// (callers kill an Image's rotation that was started on its transform).
        /// </summary>
        public static int DOKill(this Component target)
        {
            return target == null ? 0 : DOTweenRunner.Kill(target);
        }

        private static float[] V3(Vector3 v)
        {
            return new float[] { v.x, v.y, v.z };
        }
    }
}
