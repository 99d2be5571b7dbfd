// Stand-in for the DOTween animation library (DG.Tweening): a small tween engine advanced by the
// engine stand-in's frame loop. A tween starts on the frame after it is made, takes its start
// value when its delay is over and sets its target every frame through its ease, then calls
// OnComplete. Sequences place tweens on one timeline and play them only as part of it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only eight easings exist here. DOTween's Ease has many more, and there Linear is not the
    /// first member.
    /// </summary>
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        OutCubic,
        InExpo,
        OutExpo,
        OutBack,
        OutBounce
    }

    public abstract class Tween
    {
        internal float delay, duration, elapsed;
        internal int loops = 1, loop, createdFrame;
        internal Ease ease;
        internal bool autoKill = true, isRelative, started, completed, killed, paused, inSequence;
        internal Action onComplete;

        internal Tween(Ease defaultEase)
        {
            ease = defaultEase;
            createdFrame = EngineHost.Frame;
            DOTween.active.Add(this);
        }

        /// <summary>Length of all loops, as it takes up room on a sequence's timeline.</summary>
        internal float Span => duration * Math.Max(loops, 1);

        internal abstract bool TargetGone { get; }

        internal void Advance(float dt)
        {
            elapsed += dt;
            if (elapsed >= delay) Goto(elapsed - delay);
        }

        /// <summary>Shows the tween at time t after its delay, completing it once t reaches its end.</summary>
        internal void Goto(float t)
        {
            if (completed) return;
            if (!started)
            {
                started = true;
                Startup();
            }
            if (duration <= 0 || (loops >= 0 && t >= duration * loops))
            {
                Finish();
                Complete();
                return;
            }
            int l = (int)(t / duration);
            if (l > loop)
            {
                Finish();
                loop = l;
                Restart();
            }
            Render(Easing.Evaluate(ease, (t - l * duration) / duration));
        }

        internal void Complete()
        {
            completed = true;
            onComplete?.Invoke();
            if (!inSequence && autoKill) killed = true;
        }

        /// <summary>Goes back to the start values and waits there, paused.</summary>
        internal void Rewind()
        {
            elapsed = 0;
            loop = 0;
            completed = false;
            paused = true;
            if (started) Render(0);
        }

        internal virtual void Startup()
        {
        }

        internal virtual void Restart()
        {
        }

        /// <summary>Shows the end of a loop.</summary>
        internal virtual void Finish() => Render(1);

        internal abstract void Render(float easedPosition);
    }

    /// <summary>Tweens one value of its target; vectors are held as four floats.</summary>
    public class Tweener : Tween
    {
        internal readonly object target;
        readonly Func<Vector4> getter;
        readonly Action<Vector4> setter;
        readonly Func<Vector4, Vector4, float, Vector4> interpolate;
        readonly int axis;
        Vector4 startValue, endValue;
        bool fromSet;

        internal Tweener(object target, Func<Vector4> getter, Action<Vector4> setter, Vector4 endValue, float duration,
            int axis = -1, Func<Vector4, Vector4, float, Vector4> interpolate = null, Ease defaultEase = Ease.OutQuad) : base(defaultEase)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.axis = axis;
            this.interpolate = interpolate ?? Vector4.Lerp;
        }

        internal override bool TargetGone => target is UnityEngine.Object o && !o;

        internal override void Startup()
        {
            if (!fromSet) startValue = getter();
            if (isRelative) endValue += startValue;
        }

        internal override void Render(float easedPosition) => setter(interpolate(startValue, endValue, easedPosition));

        /// <summary>Starts from the given value instead of the current one, set on the target at once.</summary>
        public Tweener From(float fromValue, bool setImmediately = true) => From(new Vector4(fromValue), setImmediately);

        public Tweener From(UnityEngine.Vector2 fromValue, bool setImmediately = true) =>
            From(axis >= 0 ? new Vector4(axis == 0 ? fromValue.x : fromValue.y) : new Vector4(fromValue.x, fromValue.y, 0, 0), setImmediately);

        public Tweener From(UnityEngine.Vector3 fromValue, bool setImmediately = true) =>
            From(axis >= 0 ? new Vector4(axis == 0 ? fromValue.x : axis == 1 ? fromValue.y : fromValue.z) : new Vector4(fromValue.x, fromValue.y, fromValue.z, 0), setImmediately);

        Tweener From(Vector4 fromValue, bool setImmediately)
        {
            startValue = fromValue;
            fromSet = true;
            if (setImmediately) setter(fromValue);
            return this;
        }
    }

    /// <summary>
    /// This stub's Sequence offers only Append, Join and AppendInterval; DOTween's also has Insert,
    /// Prepend and more.
    /// </summary>
    public class Sequence : Tween
    {
        readonly List<(Tween tween, float offset)> items = new List<(Tween, float)>();
        float lastInsert;

        internal Sequence() : base(Ease.Linear)
        {
        }

        internal override bool TargetGone => items.Any(i => i.tween.TargetGone);

        public Sequence Append(Tween t)
        {
            Insert(duration, t);
            return this;
        }

        /// <summary>Plays alongside the tween appended last.</summary>
        public Sequence Join(Tween t)
        {
            Insert(lastInsert, t);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        void Insert(float at, Tween t)
        {
            DOTween.active.Remove(t);
            t.inSequence = true;
            lastInsert = at;
            items.Add((t, at + t.delay));
            duration = Math.Max(duration, at + t.delay + t.Span);
        }

        internal override void Render(float easedPosition)
        {
            float time = easedPosition * duration;
            foreach (var (tween, offset) in items.ToList())
                if (time >= offset) tween.Goto(time - offset);
        }

        /// <summary>Every tween on the timeline ends, and completes if it has not yet.</summary>
        internal override void Finish()
        {
            foreach (var (tween, _) in items.ToList()) tween.Goto(tween.Span);
        }

        internal override void Restart()
        {
            foreach (var (tween, _) in Enumerable.Reverse(items))
            {
                tween.Rewind();
                tween.paused = false;
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence() => new Sequence();

        public static Tweener To(Action<float> setter, float startValue, float endValue, float duration) =>
            new Tweener(null, () => new Vector4(startValue), v => setter(v.X), new Vector4(endValue), duration);

        /// <summary>
        /// DOTween's KillAll returns the number of tweens killed; this one returns nothing.
        /// </summary>
        public static void KillAll(bool complete = false) => Kill(active.ToList(), complete);

        internal static void Kill(IEnumerable<Tween> tweens, bool complete)
        {
            foreach (var t in tweens)
            {
                if (complete && !t.completed) t.Goto(t.Span);
                t.killed = true;
                active.Remove(t);
            }
        }

        /// <summary>Advances every playing tween made before this frame; those whose target is destroyed stop.</summary>
        internal static void Update(float dt)
        {
            foreach (var t in active.ToList())
            {
                if (t.killed || t.createdFrame >= EngineHost.Frame) continue;
                if (t.TargetGone) t.killed = true;
                else if (!t.paused && !t.completed) EngineHost.Run(() => t.Advance(dt));
            }
            active.RemoveAll(t => t.killed);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>-1 loops forever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            // Only restart-style looping is done here. There is no LoopType argument as DOTween's
            // SetLoops takes, so a yoyo loop cannot be asked for.
            t.loops = loops;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        /// <summary>The end value is taken as an offset from the start value.</summary>
        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.isRelative = true;
            return t;
        }

        public static T OnComplete<T>(this T t, Action action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    static class Easing
    {
        internal static float Evaluate(Ease ease, float x)
        {
            switch (ease)
            {
                case Ease.InQuad: return x * x;
                case Ease.OutQuad: return 1 - (1 - x) * (1 - x);
                case Ease.OutCubic: return 1 - (1 - x) * (1 - x) * (1 - x);
                case Ease.InExpo: return x <= 0 ? 0 : MathF.Pow(2, 10 * x - 10);
                case Ease.OutExpo: return x >= 1 ? 1 : 1 - MathF.Pow(2, -10 * x);
                case Ease.OutBack:
                    const float c1 = 1.70158f, c3 = c1 + 1;
                    return 1 + c3 * MathF.Pow(x - 1, 3) + c1 * MathF.Pow(x - 1, 2);
                case Ease.OutBounce:
                    const float n1 = 7.5625f, d1 = 2.75f;
                    if (x < 1 / d1) return n1 * x * x;
                    if (x < 2 / d1) return n1 * (x -= 1.5f / d1) * x + 0.75f;
                    if (x < 2.5 / d1) return n1 * (x -= 2.25f / d1) * x + 0.9375f;
                    return n1 * (x -= 2.625f / d1) * x + 0.984375f;
                default: return x;
            }
        }
    }
}
