// Stand-in for DOTween (DG.Tweening): Tween, Tweener and Sequence.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        // Float sums of the frame time land a hair under the duration; this closes the gap.
        private const float Epsilon = 1e-5f;

        internal UnityEngine.Object target;
        internal int createdFrame;
        internal bool started;
        internal bool playing = true;
        internal bool killed;
        internal bool nested;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool relative;
        internal TweenCallback onComplete;
        internal TweenCallback onPlay;
        internal float elapsed;
        internal int completedLoops;

        internal abstract float Duration { get; }

        // Captures the start values when the tween is first reached.
        internal abstract void Startup();

        // Puts the target where it belongs at this position inside one loop.
        internal abstract void Goto(float position);

        internal abstract bool TargetDestroyed();

        /// <summary>
        /// In this stub, onPlay runs only on the first start. DOTween also calls it each time a
        /// paused tween resumes playing.
        /// </summary>
        internal void Begin()
        {
            if (!started)
            {
                started = true;
                Startup();
                if (onPlay != null)
                {
                    onPlay();
                }
            }
        }

        internal void Step(float deltaTime)
        {
            Begin();
            elapsed += deltaTime;
            while (elapsed >= Duration - Epsilon)
            {
                GotoLoop(Duration);
                if (loops != -1 && completedLoops + 1 >= loops)
                {
                    killed = true;
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                    return;
                }
                completedLoops++;
                elapsed = Math.Max(0f, elapsed - Duration);
            }
            GotoLoop(elapsed);
        }

        internal void Rewind()
        {
            elapsed = 0f;
            completedLoops = 0;
            if (started)
            {
                Goto(0f);
            }
        }

        private void GotoLoop(float position)
        {
            if (loopType == LoopType.Yoyo && completedLoops % 2 == 1)
            {
                position = Duration - position;
            }
            Goto(position);
        }
    }

    public abstract class Tweener : Tween
    {
        internal float duration;

        internal override float Duration
        {
            get { return duration; }
        }

        internal override bool TargetDestroyed()
        {
            return target == null;
        }

        internal override void Goto(float position)
        {
            if (target == null)
            {
                return;
            }
            float t = duration > 0f ? Math.Clamp(position / duration, 0f, 1f) : 1f;
            if (t < 1f && ease == Ease.OutQuad)
            {
                t = t * (2f - t);
            }
            Apply(t);
        }

        // t runs from 0 (start value) to 1 (exactly the end value).
        internal abstract void Apply(float t);
    }

    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly Func<T> m_Getter;
        private readonly Action<T> m_Setter;
        private readonly T m_EndValue;
        private readonly Func<T, T, float, T> m_Lerp;
        private readonly Func<T, T, T> m_Add;
        private T m_From;
        private T m_To;

        public ValueTweener(Func<T> getter, Action<T> setter, T endValue, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            m_Getter = getter;
            m_Setter = setter;
            m_EndValue = endValue;
            m_Lerp = lerp;
            m_Add = add;
        }

        internal override void Startup()
        {
            m_From = m_Getter();
            m_To = relative ? m_Add(m_From, m_EndValue) : m_EndValue;
        }

        internal override void Apply(float t)
        {
            m_Setter(t >= 1f ? m_To : m_Lerp(m_From, m_To, t));
        }
    }

    internal sealed class PathTweener : Tweener
    {
        private readonly Transform m_Transform;
        private readonly Vector3[] m_Path;
        private readonly List<Vector3> m_Points = new List<Vector3>();
        private readonly List<float> m_Lengths = new List<float>();
        private float m_TotalLength;

        public PathTweener(Transform transform, Vector3[] path)
        {
            m_Transform = transform;
            m_Path = path;
        }

        internal override void Startup()
        {
            m_Points.Add(m_Transform.localPosition);
            m_Points.AddRange(m_Path);
            for (int i = 1; i < m_Points.Count; i++)
            {
                float length = TweenMath.Distance(m_Points[i - 1], m_Points[i]);
                m_Lengths.Add(length);
                m_TotalLength += length;
            }
        }

        /// <summary>
        /// The position advances at an even speed along the straight segments, shared out by their
        /// lengths. For points 0, 3 and 4 on one axis, t = 0.5 gives a distance of 2, which lands
        /// two thirds of the way along the first segment. DOTween's CatmullRom would curve through
        /// the points instead.
        /// </summary>
        internal override void Apply(float t)
        {
            float distance = t * m_TotalLength;
            for (int i = 0; i < m_Lengths.Count; i++)
            {
                if (distance <= m_Lengths[i] && t < 1f)
                {
                    float f = m_Lengths[i] > 0f ? distance / m_Lengths[i] : 1f;
                    m_Transform.localPosition = TweenMath.Lerp(m_Points[i], m_Points[i + 1], f);
                    return;
                }
                distance -= m_Lengths[i];
            }
            m_Transform.localPosition = m_Points[m_Points.Count - 1];
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<Tween> m_Parts = new List<Tween>();
        private readonly List<float> m_PartStarts = new List<float>();
        private float m_Duration;

        internal override float Duration
        {
            get { return m_Duration; }
        }

        internal void AddPart(Tween tween)
        {
            tween.nested = true;
            m_Parts.Add(tween);
            m_PartStarts.Add(m_Duration);
            m_Duration += tween.Duration;
        }

        internal void AddInterval(float interval)
        {
            m_Duration += interval;
        }

        internal override void Startup()
        {
        }

        // Parts already passed sit at their end, the current one follows the position, later ones
        // wait untouched; each part captures its start values when first reached.
        internal override void Goto(float position)
        {
            for (int i = 0; i < m_Parts.Count; i++)
            {
                if (position < m_PartStarts[i])
                {
                    break;
                }
                Tween part = m_Parts[i];
                part.Begin();
                part.Goto(Math.Min(position - m_PartStarts[i], part.Duration));
            }
        }

        internal override bool TargetDestroyed()
        {
            foreach (Tween part in m_Parts)
            {
                if (part.TargetDestroyed())
                {
                    return true;
                }
            }
            return false;
        }
    }
}
