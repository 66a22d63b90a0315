// Stand-in for DOTween: the DOTween entry points and the tween list, ticked by the engine loop.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                float from = getter();
                return f => setter(Mathf.LerpUnclamped(from, endValue, f));
            });
        }
    }

    /// <summary>
    /// The playing tweens in creation order (a tween put into a sequence is played by it instead).
    /// EngineLoop.onTick advances them; EngineLoop.onReset drops them all.
    /// </summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> s_Tweens = new List<Tween>();

        static TweenManager()
        {
            EngineLoop.onTick += Update;
            EngineLoop.onReset += s_Tweens.Clear;
        }

        internal static void Add(Tween t)
        {
            s_Tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            s_Tweens.Remove(t);
        }

        /// <summary>
        /// Kills the playing tweens that animate target, completing them first if asked; tweens
        /// started by their OnComplete live on.
        /// </summary>
        internal static void Kill(object target, bool complete)
        {
            List<Tween> hits = s_Tweens.FindAll(t => !t.killed && t.IsOn(target));
            foreach (Tween t in hits)
            {
                if (complete)
                {
                    t.Complete();
                }
                t.killed = true;
            }
            s_Tweens.RemoveAll(t => t.killed);
        }

        private static void Update(float dt)
        {
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (!t.killed)
                {
                    t.Update(dt);
                }
            }
            s_Tweens.RemoveAll(t => t.killed);
        }
    }
}
