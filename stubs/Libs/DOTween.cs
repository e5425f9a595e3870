// Stands in for DOTween (DG.Tweening): the shortcuts and tween settings the game calls, run over the frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad,
        InOutCubic,
    }

    public enum LoopType
    {
        Restart,
        Incremental,
    }

    public enum RotateMode
    {
        FastBeyond360,
    }

    // Tweens float channels from their values at its start (after the delay) to the end values.
    public class Tween
    {
        internal GameObject owner;
        internal bool killed;
        private Func<float[]> m_Getter;
        private Action<float[]> m_Setter;
        private float[] m_Start;
        private float[] m_Change;
        private float m_Duration;
        private float m_Delay;
        private float m_Elapsed;
        private int m_Loops = 1;
        private int m_LoopsDone;
        private LoopType m_LoopType;
        private Ease m_Ease = Ease.OutQuad;
        private Action m_OnUpdate;
        private Action m_OnComplete;

        internal Tween(Component target, Func<float[]> getter, Action<float[]> setter, float[] end, float duration)
        {
            owner = target.gameObject;
            m_Getter = getter;
            m_Setter = setter;
            m_Change = end;
            m_Duration = duration;
            DOTweenRunner.Add(this);
        }

        internal bool isDead
        {
            get { return killed || owner == null; }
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

        // loops -1: forever.
        public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            m_Loops = loops;
            m_LoopType = loopType;
            return this;
        }

        internal void Step(float dt)
        {
            if (m_Delay > 0)
            {
                m_Delay -= dt;
                if (m_Delay > 0)
                    return;
                dt = -m_Delay;
            }
            if (m_Start == null)
            {
                // m_Change held the end values until now.
                m_Start = m_Getter();
                for (int i = 0; i < m_Start.Length; ++i)
                    m_Change[i] -= m_Start[i];
            }
            m_Elapsed += dt;
            bool complete = false;
            while (m_Elapsed >= m_Duration)
            {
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
                        m_Start[i] += m_Change[i];
                }
            }
            float e = Evaluate(complete ? 1f : m_Elapsed / m_Duration);
            float[] value = new float[m_Start.Length];
            for (int i = 0; i < value.Length; ++i)
                value[i] = m_Start[i] + m_Change[i] * e;
            m_Setter(value);
            if (m_OnUpdate != null)
                m_OnUpdate();
            if (complete)
            {
                killed = true;
                if (m_OnComplete != null)
                    m_OnComplete();
            }
        }

        private float Evaluate(float t)
        {
            if (m_Ease == Ease.OutQuad)
                return t * (2f - t);
            return t < 0.5f ? 4f * t * t * t : 1f + 4f * (t - 1f) * (t - 1f) * (t - 1f);
        }
    }

    // Advances every live tween each frame.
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
                s_Runner = go.AddComponent<DOTweenRunner>();
            }
            s_Tweens.Add(tween);
        }

        internal static void Kill(GameObject owner)
        {
            foreach (Tween tween in s_Tweens)
                tween.killed |= ReferenceEquals(tween.owner, owner);
        }

        private void Update()
        {
            foreach (Tween tween in s_Tweens.ToArray())
            {
                try
                {
                    if (!tween.isDead)
                        tween.Step(Time.deltaTime);
                }
                catch (Exception e)
                {
                    tween.killed = true;
                    Debug.LogException(e);
                }
            }
            s_Tweens.RemoveAll(t => t.isDead);
        }
    }

    public static class ShortcutExtensions
    {
        // Turns beyond 360 degrees.
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            // The mode argument is never read; each Euler component is interpolated directly from
            // its start value to its end value, so a request for a short turn still takes the long
            // way when the numbers differ by more than 180.
            return new Tween(target, () => V3(target.eulerAngles), v => target.eulerAngles = new Vector3(v[0], v[1], v[2]), V3(endValue), duration);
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

        // Kills the tweens of all components of its GameObject.
        public static void DOKill(this Component target)
        {
            // Kills by GameObject, so the tweens of sibling components stop too; DOTween kills
            // only the tweens whose target is this component, and its DOKill also takes a complete
            // flag that this stub lacks.
            if (target != null)
                DOTweenRunner.Kill(target.gameObject);
        }

        private static float[] V3(Vector3 v)
        {
            return new float[] { v.x, v.y, v.z };
        }
    }
}
