// Stands in for DOTween's shortcut extensions on Transform (DG.Tweening.ShortcutExtensions): moves,
// scales, rotations and shakes of a transform, each a tween targeting the transform.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        /// <summary>With snapping, every position it sets is rounded to whole units.</summary>
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            new Tweener<Vector3>(() => target.position, v => target.position = v, endValue, duration,
                snapping ? SnappedLerp : TweenManager.Lerp, target);

        static Vector3 SnappedLerp(Vector3 a, Vector3 b, float t)
        {
            Vector3 v = TweenManager.Lerp(a, b, t);
            return new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
        }

        public static Tween DOMoveX(this Transform target, float endValue, float duration) =>
            new Tweener<float>(() => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z),
                endValue, duration, TweenManager.Lerp, target);

        public static Tween DOMoveY(this Transform target, float endValue, float duration) =>
            new Tweener<float>(() => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z),
                endValue, duration, TweenManager.Lerp, target);

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            new Tweener<Vector3>(() => target.localPosition, v => target.localPosition = v, endValue, duration, TweenManager.Lerp, target);

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration) =>
            new Tweener<Vector3>(() => target.localScale, v => target.localScale = v, endValue, duration, TweenManager.Lerp, target);

        public static Tween DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tween DOScaleY(this Transform target, float endValue, float duration) =>
            new Tweener<float>(() => target.localScale.y, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z),
                endValue, duration, TweenManager.Lerp, target);

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, false, endValue, duration, mode);

        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, true, endValue, duration, mode);

        /// <summary>Fast turns each euler angle the short way to the end angles, FastBeyond360 turns
        /// by the whole difference, and the AxisAdd modes add endValue to the euler angles (the same
        /// as turning about the axes when, as in this 2D game, the turn is about one axis).</summary>
        static Tween Rotate(Transform target, bool local, Vector3 endValue, float duration, RotateMode mode)
        {
            Vector3 start = Vector3.zero, change = Vector3.zero;
            return new Tweener<float>(() => 0, a =>
            {
                if (local) target.localEulerAngles = start + change * a;
                else target.eulerAngles = start + change * a;
            }, 1, duration, TweenManager.Lerp, target, () =>
            {
                start = local ? target.localEulerAngles : target.eulerAngles;
                change = mode == RotateMode.Fast
                    ? new Vector3(DeltaAngle(start.x, endValue.x), DeltaAngle(start.y, endValue.y), DeltaAngle(start.z, endValue.z))
                    : mode == RotateMode.FastBeyond360 ? endValue - start : endValue;
            });
        }

        static float DeltaAngle(float from, float to) => ((to - from) % 360 + 540) % 360 - 180;

        public static Tween DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true) =>
            Shake(() => target.position, v => target.position = v, target, duration, strength, vibrato, randomness, snapping, fadeOut);

        public static Tween DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10,
            float randomness = 90, bool fadeOut = true) =>
            target.DOShakeScale(duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);

        public static Tween DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90, bool fadeOut = true) =>
            Shake(() => target.localScale, v => target.localScale = v, target, duration, strength, vibrato, randomness, false, fadeOut);

        /// <summary>
        /// A shake: the value jumps through vibrato × duration random offsets (at least two), each
        /// turned from the one before by half a turn give or take randomness degrees, their size
        /// falling to zero when fadeOut is set, and the last offset is zero, so the shake ends at
        /// the start value.
        /// </summary>
        internal static Tween Shake(Func<Vector3> getter, Action<Vector3> setter, object target, float duration, Vector3 strength,
            int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            int count = Math.Max(2, (int)(vibrato * duration));
            var offsets = new Vector3[count + 1];
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 1; i < count; i++)
            {
                float size = fadeOut ? 1 - (float)(i - 1) / (count - 1) : 1;
                float rad = angle * Mathf.Deg2Rad;
                offsets[i] = new Vector3(Mathf.Cos(rad) * strength.x, Mathf.Sin(rad) * strength.y,
                    UnityEngine.Random.Range(-1f, 1f) * strength.z) * size;
                angle += 180 + UnityEngine.Random.Range(-randomness, randomness);
            }
            Vector3 start = Vector3.zero;
            Tween tween = new Tweener<float>(() => 0, a =>
            {
                float f = Mathf.Clamp01(a) * count;
                int i = Math.Min((int)f, count - 1);
                Vector3 v = start + TweenManager.Lerp(offsets[i], offsets[i + 1], f - i);
                if (snapping) v = new Vector3(Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.y), Mathf.RoundToInt(v.z));
                setter(v);
            }, 1, duration, TweenManager.Lerp, target, () => start = getter());
            return tween.SetEase(Ease.Linear);
        }
    }
}
