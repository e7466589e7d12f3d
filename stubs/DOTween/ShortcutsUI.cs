// Stands in for DOTween's UI module (DG.Tweening.DOTweenModuleUI): tweens of a UI Graphic's colour
// and alpha, an Image's fill amount and a RectTransform's anchored position, size and shake. Like
// DOTween's module it is a static class of extension methods, which the code also calls directly.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tween DOFade(this Graphic target, float endValue, float duration) =>
            new Tweener<float>(() => target.color.a, a =>
            {
                Color c = target.color;
                target.color = new Color(c.r, c.g, c.b, a);
            }, endValue, duration, TweenManager.Lerp, target);

        public static Tween DOColor(this Graphic target, Color endValue, float duration) =>
            new Tweener<Color>(() => target.color, c => target.color = c, endValue, duration, TweenManager.Lerp, target);

        public static Tween DOFillAmount(this Image target, float endValue, float duration) =>
            new Tweener<float>(() => target.fillAmount, f => target.fillAmount = f, Mathf.Clamp01(endValue), duration,
                TweenManager.Lerp, target);

        public static Tween DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) =>
            new Tweener<Vector2>(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration,
                TweenManager.Lerp, target);

        public static Tween DOAnchorPosX(this RectTransform target, float endValue, float duration) =>
            new Tweener<float>(() => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y),
                endValue, duration, TweenManager.Lerp, target);

        public static Tween DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
            new Tweener<float>(() => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y),
                endValue, duration, TweenManager.Lerp, target);

        public static Tween DOSizeDelta(this RectTransform target, Vector2 endValue, float duration) =>
            new Tweener<Vector2>(() => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, TweenManager.Lerp, target);

        /// <summary>Shakes the anchored position in its plane (see ShortcutExtensions.Shake).</summary>
        public static Tween DOShakeAnchorPos(this RectTransform target, float duration, float strength = 100, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true) =>
            ShortcutExtensions.Shake(() => target.anchoredPosition, v => target.anchoredPosition = v, target, duration,
                new Vector3(strength, strength, 0), vibrato, randomness, snapping, fadeOut);
    }
}
