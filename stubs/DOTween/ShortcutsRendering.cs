// Stands in for DOTween's shortcuts on rendering objects: a Material's colour (DOTween's core
// shortcuts) and a SpriteRenderer's colour and alpha (DOTween's Sprite module).
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        public static Tween DOColor(this Material target, Color endValue, float duration) =>
            new Tweener<Color>(() => target.color, c => target.color = c, endValue, duration, TweenManager.Lerp, target);
    }

    public static class DOTweenModuleSprite
    {
        public static Tween DOColor(this SpriteRenderer target, Color endValue, float duration) =>
            new Tweener<Color>(() => target.color, c => target.color = c, endValue, duration, TweenManager.Lerp, target);

        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration) =>
            new Tweener<float>(() => target.color.a, a =>
            {
                Color c = target.color;
                target.color = new Color(c.r, c.g, c.b, a);
            }, endValue, duration, TweenManager.Lerp, target);
    }
}
