// Stand-in for DOTween (DG.Tweening): real tweens of scale, rotation, position and text colour,
// run by the player loop, with loops (restart or yoyo), easing, relative ends, sequences and
// completion callbacks. A tween whose target is destroyed stops.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>
    /// Only two eases exist here, and a tween without SetEase runs Linear, whereas DOTween's
    /// default ease is OutQuad.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutCirc
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public class Tween
    {
        internal UnityEngine.Object m_Target;
        internal float m_Duration;
        internal float m_Elapsed;
        internal int m_Loops = 1;
        internal int m_CompletedLoops;
        internal LoopType m_LoopType;
        internal Ease m_Ease;
        internal bool m_Relative;
        internal bool m_Playing = true;
        internal TweenCallback m_OnComplete;

        internal Tween()
        {
            DOTween.Add(this);
        }

        /// <summary>
        /// Moves the tween on by dt; returns false once it has finished.
        /// </summary>
        internal bool Advance(float dt)
        {
            if ((!ReferenceEquals(m_Target, null) && m_Target == null))
            {
                return false;
            }
            if (!m_Playing)
            {
                return true;
            }
            m_Elapsed += dt;
            while (m_Elapsed >= m_Duration)
            {
                Apply(m_LoopType == LoopType.Yoyo && m_CompletedLoops % 2 == 1 ? 0f : 1f);
                m_CompletedLoops++;
                if (m_Loops >= 0 && m_CompletedLoops >= m_Loops)
                {
                    m_Playing = false;
                    if (m_OnComplete != null)
                    {
                        m_OnComplete();
                    }
                    return false;
                }
                m_Elapsed -= m_Duration;
                if (m_Duration <= 0f)
                {
                    return true;
                }
            }
            float t = m_Elapsed / m_Duration;
            if (m_LoopType == LoopType.Yoyo && m_CompletedLoops % 2 == 1)
            {
                t = 1f - t;
            }
            Apply(m_Ease == Ease.OutCirc ? (float)Math.Sqrt(1 - (t - 1) * (t - 1)) : t);
            return true;
        }

        internal virtual void Apply(float t)
        {
        }

        internal virtual void Rewind()
        {
            m_Elapsed = 0f;
            m_CompletedLoops = 0;
        }
    }

    public class Tweener : Tween
    {
        private readonly Func<Tweener, Action<float>> m_Setup;
        private Action<float> m_Apply;

        internal Tweener(UnityEngine.Object target, float duration, Func<Tweener, Action<float>> setup)
        {
            m_Target = target;
            m_Duration = duration;
            m_Setup = setup;
        }

        /// <summary>
        /// The start value is read when the tween first moves, as DOTween does.
        /// </summary>
        internal override void Apply(float t)
        {
            if (m_Apply == null)
            {
                m_Apply = m_Setup(this);
            }
            m_Apply(t);
        }
    }

    public class Sequence : Tween
    {
        private readonly List<Tween> m_Items = new List<Tween>();

        internal Sequence()
        {
        }

        internal void Add(Tween tween)
        {
            DOTween.Remove(tween);
            m_Items.Add(tween);
            m_Duration += tween.m_Duration;
        }

        internal override void Apply(float t)
        {
            float at = t * m_Duration;
            foreach (Tween item in m_Items)
            {
                float local = item.m_Duration <= 0f ? 1f : Mathf.Clamp(at / item.m_Duration, 0f, 1f);
                // A tween inside a sequence is driven here by raw progress, so its own ease and
                // loops are skipped. In DOTween a nested tween keeps its ease.
                item.Apply(local);
                at -= item.m_Duration;
                if (at <= 0f)
                {
                    break;
                }
            }
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> s_Tweens = new List<Tween>();
        private static bool s_Hooked;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        static DOTween()
        {
            Player.OnReset += () =>
            {
                s_Tweens.Clear();
                s_Hooked = false;
            };
        }

        internal static void Add(Tween tween)
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                Player.OnFrame += Update;
            }
            s_Tweens.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            s_Tweens.Remove(tween);
        }

        private static void Update()
        {
            foreach (Tween tween in s_Tweens.ToArray())
            {
                if (!tween.Advance(Player.FrameLength))
                {
                    s_Tweens.Remove(tween);
                }
            }
        }

        internal static void Play(Tween tween)
        {
            tween.m_Playing = true;
            if (!s_Tweens.Contains(tween))
            {
                Add(tween);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            // SetRelative has no effect on this scale tween, nor on DORotate or DOColor. In
            // DOTween it makes the end value an offset from the start for any tweener.
            return new Tweener(target, duration, tw =>
            {
                Vector3 start = target.localScale;
                return t => target.localScale = start + (endValue - start) * t;
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, Vector3.one * endValue, duration);
        }

        /// <summary>
        /// With FastBeyond360 the angles run past 360 instead of taking the short way.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            // The mode argument is ignored here: the Euler angles always go straight from start to
            // end, while DOTween's RotateMode.Fast takes the shortest way round.
            return new Tweener(target, duration, tw =>
            {
                Vector3 start = target.localEulerAngles;
                return t => target.localEulerAngles = start + (endValue - start) * t;
            });
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return DOMove(target, endValue, duration, p => p.x, (ref Vector3 p, float v) => p.x = v);
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration)
        {
            return DOMove(target, endValue, duration, p => p.z, (ref Vector3 p, float v) => p.z = v);
        }

        private delegate void AxisSetter(ref Vector3 position, float value);

        /// <summary>
        /// Moves one axis of the world position; a relative tween adds endValue to the start.
        /// </summary>
        private static Tweener DOMove(Transform target, float endValue, float duration, Func<Vector3, float> get, AxisSetter set)
        {
            return new Tweener(target, duration, tw =>
            {
                float start = get(target.position);
                float end = tw.m_Relative ? start + endValue : endValue;
                return t =>
                {
                    Vector3 pos = target.position;
                    set(ref pos, start + (end - start) * t);
                    target.position = pos;
                };
            });
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOColor(this Text target, Color endValue, float duration)
        {
            return new Tweener(target, duration, tw =>
            {
                Color start = target.color;
                return t => target.color = new Color(start.r + (endValue.r - start.r) * t, start.g + (endValue.g - start.g) * t,
                    start.b + (endValue.b - start.b) * t, start.a + (endValue.a - start.a) * t);
            });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t);
            return s;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.m_Ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.m_Loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.m_Loops = loops;
            t.m_LoopType = loopType;
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.m_Relative = true;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static bool IsPlaying(this Tween t)
        {
            return t.m_Playing;
        }

        public static void Pause(this Tween t)
        {
            t.m_Playing = false;
        }

        public static void Restart(this Tween t)
        {
            t.Rewind();
            t.Apply(0f);
            DOTween.Play(t);
        }
    }
}
