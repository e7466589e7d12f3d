// Stands in for DOTween's Tween and its update loop: a tween reads its start value when it first
// updates, moves the value to the end over its duration along its ease curve, plays its loops
// (Restart, Yoyo, Incremental), then calls onComplete and is killed (DOTween's auto-kill); every
// kill calls onKill. Tweens run on the engine stand-in's frame loop: Normal and Late tweens after
// Update (scaled time, or unscaled with SetUpdate(true)), Fixed tweens at each fixed step. A tween
// whose target Unity object was destroyed is killed, and exceptions from setters or callbacks are
// caught and logged as DOTween's safe mode does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public TweenCallback onComplete;
        public TweenCallback onKill;

        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal UpdateType updateType;
        internal bool isIndependentUpdate;
        internal object target;
        internal bool active = true, isPlaying = true, isComplete;
        bool started;
        float position;
        int completedLoops;

        internal Tween(float duration, object target)
        {
            this.duration = duration;
            this.target = target;
            TweenManager.Add(this);
        }

        /// <summary>Reads the start value.</summary>
        internal abstract void Startup();

        /// <summary>Sets the value at the given amount of the change (0 start, 1 end; beyond for
        /// incremental loops and overshooting eases).</summary>
        internal abstract void Apply(float amount);

        internal void Advance(float deltaTime)
        {
            if (!active || !isPlaying) return;
            if (target is UnityEngine.Object o && o == null)
            {
                Killed();
                return;
            }
            try
            {
                if (!started)
                {
                    started = true;
                    Startup();
                }
                position += deltaTime;
                if (duration <= 0)
                {
                    Finish();
                    return;
                }
                while (position >= duration)
                {
                    if (loops >= 0 && completedLoops + 1 >= loops)
                    {
                        Finish();
                        return;
                    }
                    position -= duration;
                    completedLoops++;
                }
                ApplyAt(completedLoops, position);
            }
            catch (Exception e)
            {
                Debug.LogWarning("A tween was killed after an error in its update: " + e.Message);
                Killed();
            }
        }

        void ApplyAt(int loop, float pos)
        {
            bool backwards = loopType == LoopType.Yoyo && loop % 2 == 1;
            float t = duration > 0 ? (backwards ? duration - pos : pos) / duration : (backwards ? 0 : 1);
            Apply((loopType == LoopType.Incremental ? loop : 0) + EaseCurves.Evaluate(ease, t));
        }

        /// <summary>Goes to the end of the last loop, calls onComplete and kills the tween.</summary>
        internal void Finish()
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            completedLoops = loops < 0 ? completedLoops : loops - 1;
            position = duration;
            ApplyAt(completedLoops, position);
            isComplete = true;
            isPlaying = false;
            Invoke(onComplete);
            Killed();
        }

        /// <summary>Kills the tween and calls onKill.</summary>
        internal void Killed()
        {
            if (!active) return;
            active = false;
            Invoke(onKill);
        }

        static void Invoke(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>A tween of one value between a start read from a getter and an end value.</summary>
    internal sealed class Tweener<T> : Tween
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly T endValue;
        readonly Action onStartup;
        T startValue;

        internal Tweener(Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp,
            object target = null, Action onStartup = null) : base(duration, target)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.lerp = lerp;
            this.onStartup = onStartup;
        }

        internal override void Startup()
        {
            onStartup?.Invoke();
            startValue = getter();
        }

        internal override void Apply(float amount) => setter(lerp(startValue, endValue, amount));
    }

    /// <summary>The tweens alive, stepped by the frame loop.</summary>
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            FrameLoop.UpdateStep += () => Step(false);
            FrameLoop.FixedStep += () => Step(true);
            FrameLoop.Resetting += tweens.Clear;
        }

        internal static void Add(Tween tween) => tweens.Add(tween);

        internal static void KillTarget(object target)
        {
            foreach (Tween t in tweens.ToArray())
                if (t.target == target) t.Killed();
        }

        static void Step(bool fixedStep)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if ((t.updateType == UpdateType.Fixed) != fixedStep || t.updateType == UpdateType.Manual) continue;
                t.Advance(fixedStep ? Time.fixedDeltaTime : t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
            }
            tweens.RemoveAll(t => !t.active);
        }

        internal static float Lerp(float a, float b, float t) => a + (b - a) * t;
        internal static Vector2 Lerp(Vector2 a, Vector2 b, float t) => a + (b - a) * t;
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        internal static Color Lerp(Color a, Color b, float t) =>
            new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }
}
