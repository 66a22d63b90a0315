/*
 * Static DOTween helpers that build scale, rotation, movement and fade sequences and return them
 * so callers can keep or kill them. Most capture the transform's current position, rotation or
 * scale when called and animate around that value, so calling one mid-animation takes the
 * displaced value as its new base. A loop count of -1 repeats forever. StarSprite uses PlayShine
 * with a random delay so that many stars on screen do not flash in step.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

#region PC

namespace SydaTia.Game
{
    public class Anim
    {
        /// <summary>
        /// The scale goes 95% → 110% → 95% of the scale at call time; from 1, that is 0.95 → 1.1 →
        /// 0.95. It first snaps to 95% so the loop starts from its low point.
        /// </summary>
        public static Sequence PlayBreathEffect(Transform transform, float duration, float delay, int loop = -1)
        {
            var oscale = transform.localScale;
            var scale = oscale * 0.95f;
            transform.localScale = scale;
            return
                DOTween.Sequence().Append(transform.DOScale(oscale * 1.1f, duration).SetEase(Ease.InOutSine))
                    .Append(transform.DOScale(scale, duration).SetEase(Ease.InOutSine))
                    .SetLoops(loop).SetEase(Ease.Linear).SetDelay(delay);
        }

        /// <summary>
        /// Works from Vector3.one rather than the current scale, pulsing to s times that size and
        /// back in 0.1 s each step.
        /// </summary>
        public static Sequence PlayJellyEffect(Transform transform, float s, float dur, int loop = -1)
        {
            var scale = Vector3.one;
            return
                DOTween.Sequence().Append(transform.DOScale(scale * s, 0.1f)).Append(transform.DOScale(scale, 0.1f))
                    .SetEase(Ease.InOutBounce).SetLoops(loop);
        }

        /// <summary>
        /// SetLoops(1) makes it play once: up to 110% of unit scale, then back, each over dur.
        /// </summary>
        public static Sequence PlayShakeEffect(Transform transform, float dur)
        {
            var scale = Vector3.one;
            return
                DOTween.Sequence().Append(transform.DOScale(scale * 1.1f, dur))
                    .Append(transform.DOScale(scale, dur))
                    .SetEase(Ease.OutBack).SetLoops(1);
        }

        /// <summary>
        /// The relative steps add and subtract degree on z, and the absolute returns to the
        /// starting rotation stop drift from building up over loops; degree 10 goes +10, back to
        /// start, -10, back to start.
        /// </summary>
        public static Sequence PlayRotateEffect(Transform transform, float degree, float duration, int loop = -1)
        {
            var angle = transform.localRotation;

            return
                DOTween.Sequence()
                    .Append(transform.DOLocalRotate(new Vector3(0, 0, degree), duration, RotateMode.LocalAxisAdd))
                    .Append(transform.DOLocalRotate(angle.eulerAngles, duration))
                    .Append(transform.DOLocalRotate(new Vector3(0, 0, -degree), duration, RotateMode.LocalAxisAdd))
                    .Append(transform.DOLocalRotate(angle.eulerAngles, duration)).SetLoops(loop);
        }

        /// <summary>
        /// The transform needs a SpriteRenderer, because GetComponent returns null otherwise and
        /// setting its color throws. The fade tween is not part of the returned sequence, so
        /// killing the sequence does not stop the fade.
        /// </summary>
        public static Sequence PlayLargenEffect(Transform transform, float duration)
        {
            transform.localScale = Vector3.zero;
            var sr = transform.GetComponent<SpriteRenderer>();
            sr.color = new Color(1, 1, 1, 0);
            sr.DOFade(1f, duration);

            return
                DOTween.Sequence().Append(transform.DOScale(Vector3.one, duration)).SetEase(Ease.InOutQuad);
        }

        /// <summary>
        /// Loops forever, each loop starting over from the position where it began.
        /// </summary>
        public static Sequence PlayMoveX(Transform transform, float endPos, float duration)
        {
            return
                DOTween.Sequence().Append(transform.DOLocalMoveX(endPos, duration))
                    .SetEase(Ease.Linear).SetLoops(-1);
        }

        public static Sequence PlayMoveY(Transform transform, float endPos, float duration)
        {
            // Kills every tween on this transform first, so a new move does not fight an earlier
            // one.
            transform.DOKill();
            return
                DOTween.Sequence().Append(transform.DOLocalMoveY(endPos, duration))
                    .SetEase(Ease.Linear).SetLoops(1);
        }

        /// <summary>
        /// Moves up by range, back, down by range and back, forever, around the y held at call
        /// time.
        /// </summary>
        public static Sequence PlayMoveUpDown(Transform transform, float range, float duration)
        {
            var pos = transform.localPosition;
            return
                DOTween.Sequence().Append(transform.DOLocalMoveY(pos.y + range, duration))
                    .Append(transform.DOLocalMoveY(pos.y, duration))
                    .Append(transform.DOLocalMoveY(pos.y - range, duration))
                    .Append(transform.DOLocalMoveY(pos.y, duration)).SetEase(Ease.Linear).SetLoops(-1);
        }

        /// <summary>
        /// The same four-step swing as PlayMoveUpDown along x, with a 0.3 s start delay.
        /// </summary>
        public static Sequence PlayPingPongMoveX(Transform transform, float range, float duration)
        {
            var pos = transform.localPosition;
            return
                DOTween.Sequence().Append(transform.DOLocalMoveX(pos.x + range, duration))
                    .Append(transform.DOLocalMoveX(pos.x, duration))
                    .Append(transform.DOLocalMoveX(pos.x - range, duration))
                    .Append(transform.DOLocalMoveX(pos.x, duration)).SetEase(Ease.Linear).SetLoops(-1).SetDelay(0.3f);
        }

        /// <summary>
        /// The image starts at zero scale and fully transparent. A separate fade-in runs beside the
        /// sequence, which grows the image to unit scale and then fades it out, repeating forever
        /// after delay.
        /// </summary>
        public static Sequence PlayShine(Image image, float dur, float delay, float scale)
        {
            image.gameObject.transform.localScale = Vector3.zero;
            image.color = new Color(1, 1, 1, 0);
            image.DOFade(1f, dur);
            return DOTween.Sequence()
                .Append(image.gameObject.transform.DOScale(Vector3.one, dur))
                .Append(image.DOFade(0f, dur))
                .SetEase(Ease.InOutQuad).SetLoops(-1).SetDelay(delay);
        }
    }

    public class StarSprite : MonoBehaviour
    {
        private Image m_Image;

        private void Start()
        {
            m_Image = GetComponent<Image>();
            Anim.PlayShine(m_Image, 0.8f, Ixberex.RandomHelper.Range(0.1f, 1.7f), Ixberex.RandomHelper.Range(0.9f, 1.2f));
        }
    }
}

#endregion
