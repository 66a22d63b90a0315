// Stand-in for DOTween: the tween types (Tween, Tweener, Sequence), their callbacks and enums. Every
// ease runs as linear.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutSine,
        InOutSine,
        InOutQuad,
        InOutCubic,
        OutExpo,
        InElastic,
        InOutElastic,
        OutBack,
        InOutBounce,
    }

    public enum LoopType
    {
        Restart,
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        LocalAxisAdd,
    }

    public enum PathType
    {
        CatmullRom,
    }

    public enum PathMode
    {
        Full3D,
    }

    /// <summary>
    /// A tween plays after its delay, reading its start value then; each loop moves from the start to
    /// the end over its duration (Restart loops jump back to the start). Loops of -1 never complete.
    /// </summary>
    public abstract class Tween
    {
        /// <summary>
        /// Lets a tween end on the frame whose summed steps reach its end despite float rounding.
        /// </summary>
        internal const float TimeEpsilon = 1e-4f;

        internal float delay;
        internal int loops = 1;
        internal TweenCallback onStepComplete;
        internal TweenCallback onComplete;
        internal bool started;
        internal bool killed;

        private float m_ElapsedDelay;
        private float m_Position;
        private int m_CompletedLoops;

        internal abstract float duration { get; }

        internal abstract void Startup();

        /// <summary>
        /// Sets the animated value for a time within one loop (0 to duration).
        /// </summary>
        internal abstract void ApplyAt(float time);

        internal virtual void Rewind()
        {
            ApplyAt(0f);
        }

        internal abstract bool IsOn(object obj);

        internal abstract bool TargetDestroyed();

        internal void EnsureStarted()
        {
            if (!started)
            {
                started = true;
                Startup();
            }
        }

        internal void Update(float dt)
        {
            if (TargetDestroyed())
            {
                killed = true;
                return;
            }
            if (m_ElapsedDelay < delay)
            {
                m_ElapsedDelay += dt;
                if (m_ElapsedDelay < delay - TimeEpsilon)
                {
                    return;
                }
                dt = Math.Max(0f, m_ElapsedDelay - delay);
                m_ElapsedDelay = delay;
            }
            EnsureStarted();
            float d = duration;
            m_Position += dt;
            while (!killed)
            {
                if (m_Position < d - TimeEpsilon)
                {
                    ApplyAt(m_Position);
                    return;
                }
                ApplyAt(d);
                m_CompletedLoops++;
                if (onStepComplete != null)
                {
                    onStepComplete();
                }
                if (killed)
                {
                    return;
                }
                if (loops >= 0 && m_CompletedLoops >= loops)
                {
                    Finish();
                    return;
                }
                m_Position = Math.Max(0f, m_Position - d);
                Rewind();
                if (d <= 0f)
                {
                    m_Position = 0f;
                    return;
                }
            }
        }

        /// <summary>
        /// Jumps to the end and fires OnComplete; a tween with endless loops is only killed.
        /// </summary>
        internal void Complete()
        {
            if (killed)
            {
                return;
            }
            if (loops < 0)
            {
                killed = true;
                return;
            }
            EnsureStarted();
            ApplyAt(duration);
            Finish();
        }

        private void Finish()
        {
            killed = true;
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }

    public class Tweener : Tween
    {
        private readonly object m_Target;
        private readonly float m_Duration;
        private readonly Func<Action<float>> m_Setup;
        private Action<float> m_Apply;

        /// <summary>
        /// setup reads the start value and returns the setter for a fraction of the way (0 to 1).
        /// </summary>
        internal Tweener(object target, float duration, Func<Action<float>> setup)
        {
            m_Target = target;
            m_Duration = duration;
            m_Setup = setup;
            TweenManager.Add(this);
        }

        internal override float duration
        {
            get { return m_Duration; }
        }

        internal override void Startup()
        {
            m_Apply = m_Setup();
        }

        internal override void ApplyAt(float time)
        {
            m_Apply(m_Duration <= 0f ? 1f : Math.Min(1f, Math.Max(0f, time / m_Duration)));
        }

        internal override bool IsOn(object obj)
        {
            return ReferenceEquals(m_Target, obj);
        }

        internal override bool TargetDestroyed()
        {
            UnityEngine.Object uo = m_Target as UnityEngine.Object;
            return !ReferenceEquals(uo, null) && uo == null;
        }
    }

    /// <summary>
    /// Plays its tweens on one timeline; each starts (reads its start value) when the timeline reaches it.
    /// </summary>
    public class Sequence : Tween
    {
        private class Item
        {
            public Tween tween;
            public float start;
            public bool done;
        }

        private readonly List<Item> m_Items = new List<Item>();
        private float m_Duration;

        internal Sequence()
        {
            TweenManager.Add(this);
        }

        internal override float duration
        {
            get { return m_Duration; }
        }

        /// <summary>
        /// Puts t at the end of the timeline, played once by the sequence instead of on its own.
        /// </summary>
        internal void Add(Tween t)
        {
            TweenManager.Remove(t);
            m_Items.Add(new Item { tween = t, start = m_Duration });
            m_Duration += t.duration;
        }

        internal override void Startup()
        {
        }

        internal override void ApplyAt(float time)
        {
            foreach (Item item in m_Items)
            {
                if (item.done || time < item.start)
                {
                    continue;
                }
                Tween t = item.tween;
                float local = time - item.start;
                bool end = local >= t.duration - TimeEpsilon;
                t.EnsureStarted();
                t.ApplyAt(end ? t.duration : local);
                if (end)
                {
                    item.done = true;
                    if (t.onComplete != null)
                    {
                        t.onComplete();
                    }
                }
            }
        }

        internal override void Rewind()
        {
            for (int i = m_Items.Count - 1; i >= 0; i--)
            {
                Item item = m_Items[i];
                if (item.tween.started)
                {
                    item.tween.Rewind();
                }
                item.done = false;
            }
        }

        internal override bool IsOn(object obj)
        {
            foreach (Item item in m_Items)
            {
                if (item.tween.IsOn(obj))
                {
                    return true;
                }
            }
            return false;
        }

        internal override bool TargetDestroyed()
        {
            foreach (Item item in m_Items)
            {
                if (item.tween.TargetDestroyed())
                {
                    return true;
                }
            }
            return false;
        }
    }
}
