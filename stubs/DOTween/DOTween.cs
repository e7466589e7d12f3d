// Stands in for DOTween's static DOTween class: DOTween.To tweens any float or Color reached
// through a getter and a setter; DOTween.Kill kills the tweens of a target.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration) =>
            new Tweener<float>(getter, setter, endValue, duration, TweenManager.Lerp);

        public static Tween To(Func<Color> getter, Action<Color> setter, Color endValue, float duration) =>
            new Tweener<Color>(getter, setter, endValue, duration, TweenManager.Lerp);

        /// <summary>Kills every tween whose target is the given object.</summary>
        public static void Kill(object target) => TweenManager.KillTarget(target);
    }
}
