// Stands in for DOTween's ease evaluation: the standard ease curves over normalized time (0..1),
// with DOTween's defaults (back overshoot 1.70158, elastic period 0.3; Unset eases like OutQuad,
// DOTween's default). The Flash eases follow the curve their flash count of 1 gives: one pass.
using System;

namespace DG.Tweening
{
    internal static class EaseCurves
    {
        const float Back = 1.70158f, Back2 = Back * 1.525f;
        const float Elastic = (float)(2 * Math.PI / 3), Elastic2 = (float)(2 * Math.PI / 4.5);

        /// <summary>
        /// Overshoot, amplitude and period are fixed here; DOTween lets a tween set its own through
        /// SetEase, which this stub ignores.
        /// </summary>
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: case Ease.Flash: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1) / 2;
                case Ease.InQuad: case Ease.InFlash: return t * t;
                case Ease.InOutQuad: case Ease.InOutFlash: return InOut(t, 2);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - Pow(1 - t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return Pow(t, 4);
                case Ease.OutQuart: return 1 - Pow(1 - t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return Pow(t, 5);
                case Ease.OutQuint: return 1 - Pow(1 - t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InExpo: return t <= 0 ? 0 : Pow(2, 10 * t - 10);
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - Pow(2, -10 * t);
                case Ease.InOutExpo:
                    return t <= 0 ? 0 : t >= 1 ? 1 : t < 0.5f ? Pow(2, 20 * t - 10) / 2 : (2 - Pow(2, -20 * t + 10)) / 2;
                case Ease.InCirc: return 1 - Sqrt(1 - t * t);
                case Ease.OutCirc: return Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc:
                    return t < 0.5f ? (1 - Sqrt(1 - 4 * t * t)) / 2 : (Sqrt(1 - Pow(-2 * t + 2, 2)) + 1) / 2;
                case Ease.InElastic:
                    return t <= 0 ? 0 : t >= 1 ? 1 : -Pow(2, 10 * t - 10) * Sin((10 * t - 10.75f) * Elastic);
                case Ease.OutElastic:
                    return t <= 0 ? 0 : t >= 1 ? 1 : Pow(2, -10 * t) * Sin((10 * t - 0.75f) * Elastic) + 1;
                case Ease.InOutElastic:
                    return t <= 0 ? 0 : t >= 1 ? 1 : t < 0.5f
                        ? -(Pow(2, 20 * t - 10) * Sin((20 * t - 11.125f) * Elastic2)) / 2
                        : Pow(2, -20 * t + 10) * Sin((20 * t - 11.125f) * Elastic2) / 2 + 1;
                case Ease.InBack: return (Back + 1) * t * t * t - Back * t * t;
                case Ease.OutBack: return 1 + (Back + 1) * Pow(t - 1, 3) + Back * Pow(t - 1, 2);
                case Ease.InOutBack:
                    return t < 0.5f
                        ? Pow(2 * t, 2) * ((Back2 + 1) * 2 * t - Back2) / 2
                        : (Pow(2 * t - 2, 2) * ((Back2 + 1) * (t * 2 - 2) + Back2) + 2) / 2;
                case Ease.InBounce: return 1 - OutBounce(1 - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1 - OutBounce(1 - 2 * t)) / 2 : (1 + OutBounce(2 * t - 1)) / 2;
                default: return 1 - (1 - t) * (1 - t); // OutQuad, OutFlash, Unset
            }
        }

        static float InOut(float t, int power) =>
            t < 0.5f ? Pow(2, power - 1) * Pow(t, power) : 1 - Pow(-2 * t + 2, power) / 2;

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) return n * (t -= 1.5f / d) * t + 0.75f;
            if (t < 2.5f / d) return n * (t -= 2.25f / d) * t + 0.9375f;
            return n * (t -= 2.625f / d) * t + 0.984375f;
        }

        static float Pow(float x, float y) => (float)Math.Pow(x, y);
        static float Sqrt(float x) => (float)Math.Sqrt(Math.Max(0, x));
        static float Sin(float x) => (float)Math.Sin(x);
    }
}
