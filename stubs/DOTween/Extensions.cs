// Stand-in for DOTween: the settings extensions (SetLoops, SetEase, SetDelay, OnComplete, Append...)
// and the shortcut extensions that make tweens on transforms, UI graphics and sprites.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// loops: how many times to play; -1 plays for ever. Loops restart from the start value.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        /// <summary>
        /// loopType is ignored and every loop restarts. DOTween also offers Yoyo and Incremental
        /// loops, though this stub's LoopType only has Restart.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            return t.SetLoops(loops);
        }

        /// <summary>
        /// The ease is dropped and the tween stays linear, while DOTween shapes its progress with
        /// the chosen curve.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStepComplete = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t);
            return s;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Kills the tweens animating target (a sequence counts if one of its tweens does), first
        /// jumping them to their end and firing OnComplete when complete is true.
        /// </summary>
        public static void DOKill(this Component target, bool complete = false)
        {
            // Returns nothing here, while DOTween's DOKill returns how many tweens it killed.
            TweenManager.Kill(target, complete);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return f => target.localScale = Vector3.LerpUnclamped(from, endValue, f);
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return f => target.localPosition = Vector3.LerpUnclamped(from, endValue, f);
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.x;
                return f =>
                {
                    Vector3 p = target.localPosition;
                    p.x = Mathf.LerpUnclamped(from, endValue, f);
                    target.localPosition = p;
                };
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.y;
                return f =>
                {
                    Vector3 p = target.localPosition;
                    p.y = Mathf.LerpUnclamped(from, endValue, f);
                    target.localPosition = p;
                };
            });
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                Func<float, Vector3> euler = EulerPath(target.rotation.eulerAngles, endValue, mode);
                return f => target.rotation = Quaternion.Euler(euler(f));
            });
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                Func<float, Vector3> euler = EulerPath(target.localRotation.eulerAngles, endValue, mode);
                return f => target.localRotation = Quaternion.Euler(euler(f));
            });
        }

        /// <summary>
        /// Moves through the points from the current local position at an even speed, on straight
        /// lines between them whatever the path type.
        /// </summary>
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode)
        {
            Vector3[] points = (Vector3[])path.Clone();
            return new Tweener(target, duration, () =>
            {
                Vector3[] way = new Vector3[points.Length + 1];
                way[0] = target.localPosition;
                Array.Copy(points, 0, way, 1, points.Length);
                float[] lengths = new float[way.Length];
                for (int i = 1; i < way.Length; i++)
                {
                    lengths[i] = lengths[i - 1] + Vector3.Distance(way[i - 1], way[i]);
                }
                float total = lengths[way.Length - 1];
                return f =>
                {
                    float at = total * f;
                    int i = 1;
                    while (i < way.Length - 1 && lengths[i] < at)
                    {
                        i++;
                    }
                    float seg = lengths[i] - lengths[i - 1];
                    float u = seg <= 0f ? 1f : (at - lengths[i - 1]) / seg;
                    target.localPosition = Vector3.LerpUnclamped(way[i - 1], way[i], Mathf.Clamp01(u));
                };
            });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        private static Tweener Fade(object target, Func<Color> get, Action<Color> set, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = get().a;
                return f =>
                {
                    Color c = get();
                    c.a = Mathf.LerpUnclamped(from, endValue, f);
                    set(c);
                };
            });
        }

        /// <summary>
        /// Fast takes the short way round on each axis, FastBeyond360 goes the full difference, and
        /// LocalAxisAdd adds endValue to the start.
        /// </summary>
        private static Func<float, Vector3> EulerPath(Vector3 from, Vector3 endValue, RotateMode mode)
        {
            Vector3 change;
            switch (mode)
            {
                case RotateMode.LocalAxisAdd:
                    change = endValue;
                    break;
                case RotateMode.FastBeyond360:
                    change = endValue - from;
                    break;
                default:
                    change = new Vector3(ShortDelta(from.x, endValue.x), ShortDelta(from.y, endValue.y), ShortDelta(from.z, endValue.z));
                    break;
            }
            return f => from + change * f;
        }

        private static float ShortDelta(float from, float to)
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
}
