// Stand-in for DOTween (Demigiant): tweens, sequences, eases and their settings, run on the engine's frame loop
// (Engine.Ticking) with scaled or unscaled time.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
    public struct VectorOptions { }
    public struct ColorOptions { }
    public struct NoOptions { }
    public struct PathOptions { }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public sealed class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal TweenerCore() { }
    }

    internal static class TweenManager
    {
        internal static readonly List<Tween> Tweens = new List<Tween>();
        static TweenManager() { Engine.Ticking += Tick; }

        static void Tick()
        {
            foreach (var t in Tweens.ToArray())
            {
                if (!t.active || t.sequenced || !t.playing) continue;
                try { t.Goto(t.position + (t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime) * t.timeScale); }
                catch (Exception e) { Debug.LogException(e); t.active = false; }
            }
            Tweens.RemoveAll(t => !t.active || t.sequenced);
        }

        /// <summary>A tween that moves a value from the getter's value at start to end.</summary>
        internal static R Make<R, T>(R t, object target, DOGetter<T> get, DOSetter<T> set, T end, float duration, Func<T, T, float, T> lerp) where R : Tween
        {
            T from = default, to = end;
            t.target = target;
            t.duration = duration;
            t.begin = () => from = get();
            t.apply = e => set(lerp(from, to, e));
            t.incr = () => { var a = from; from = to; to = lerp(a, to, 2); };
            return t;
        }

        internal static float F(float a, float b, float e) => a + (b - a) * e;
        internal static int I(int a, int b, float e) => (int)Math.Round(a + (b - a) * (double)e);
        internal static Vector2 V2(Vector2 a, Vector2 b, float e) => new Vector2(F(a.x, b.x, e), F(a.y, b.y, e));
        internal static Vector3 V3(Vector3 a, Vector3 b, float e) => new Vector3(F(a.x, b.x, e), F(a.y, b.y, e), F(a.z, b.z, e));
        internal static Vector4 V4(Vector4 a, Vector4 b, float e) => new Vector4(F(a.x, b.x, e), F(a.y, b.y, e), F(a.z, b.z, e), F(a.w, b.w, e));
        internal static Color C(Color a, Color b, float e) => new Color(F(a.r, b.r, e), F(a.g, b.g, e), F(a.b, b.b, e), F(a.a, b.a, e));

        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0) return 0;
            if (t >= 1) return 1;
            if (ease == Ease.Linear) return t;
            int k = ease - Ease.InSine;
            // All three elastic eases fall through here to OutQuad, as do values outside
            // InSine..InOutBounce. DOTween draws elastic eases as decaying oscillations.
            if (k < 0 || k > Ease.InOutBounce - Ease.InSine || k / 3 == 7) k = Ease.OutQuad - Ease.InSine;
            int family = k / 3;
            switch (k % 3)
            {
                case 0: return In(family, t);
                case 1: return 1 - In(family, 1 - t);
                default: return t < 0.5f ? In(family, 2 * t) / 2 : 1 - In(family, 2 - 2 * t) / 2;
            }
        }

        static float In(int family, float t)
        {
            switch (family)
            {
                case 0: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case 5: return (float)Math.Pow(2, 10 * t - 10);
                case 6: return 1 - (float)Math.Sqrt(1 - t * t);
                // InOutBack reuses this curve mirrored, with the same 1.70158 overshoot. DOTween's
                // InOutBack scales its overshoot by 1.525, so its dip is deeper.
                case 8: return t * t * (2.70158f * t - 1.70158f);
                case 9: return 1 - BounceOut(1 - t);
                default: return (float)Math.Pow(t, family + 1);
            }
        }

        static float BounceOut(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
            if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
            return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
        }
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc,
        /// <summary>
        /// DOTween's Ease also has the Flash eases and internal members, which this stub leaves
        /// out.
        /// </summary>
        InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }

    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
    [Flags] public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8, W = 16 }

    public abstract class Tween
    {
        public float timeScale = 1;
        internal object target;
        internal float duration, delay;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true, unscaled, lookAt, sequenced, active = true, playing = true, started, complete;
        internal TweenCallback onComplete, onUpdate;
        internal TweenCallback<int> onWaypoint;
        internal Action begin, incr;
        internal Action<float> apply;
        internal double position;

        internal Tween() { TweenManager.Tweens.Add(this); }

        internal float FullDuration => delay + duration * Math.Max(loops, 1);

        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete && loops >= 0) Goto(FullDuration);
            active = false;
        }

        public void Pause() { playing = false; }

        public void Restart()
        {
            if (!active) return;
            Goto(0);
            playing = true;
        }

        internal virtual void Apply(float eased) { apply?.Invoke(eased); }
        internal virtual void NewCycle() { }

        /// <summary>Moves the tween to a time (delay included): starts it, plays its loops and fires its callbacks.</summary>
        internal void Goto(double pos)
        {
            if (!active) return;
            if (target is UnityEngine.Object o && o == null) { if (!sequenced) active = false; return; }
            if (pos < position) { loopsDone = 0; complete = false; NewCycle(); }
            position = pos;
            if (pos < delay || complete) return;
            if (!started) { started = true; begin?.Invoke(); }
            double t = pos - delay;
            int n = loops < 0 && duration > 0 ? int.MaxValue : Math.Max(loops, 1);
            int c = duration > 0 ? (int)Math.Min(Math.Floor(t / duration + 1e-5), n) : n;
            while (loopsDone < c)
            {
                Apply(Value(1, loopsDone));
                if (++loopsDone < n) { if (loopType == LoopType.Incremental) incr?.Invoke(); NewCycle(); }
            }
            if (loopsDone >= n)
            {
                complete = true;
                onUpdate?.Invoke();
                onComplete?.Invoke();
                if (autoKill && !sequenced) active = false;
                return;
            }
            Apply(Value((float)(t / duration - c), c));
            onUpdate?.Invoke();
        }

        float Value(float f, int cycle) => TweenManager.Evaluate(ease, loopType == LoopType.Yoyo && cycle % 2 == 1 ? 1 - f : f);
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween, TweenCallback call)> items = new List<(float, Tween, TweenCallback)>();
        double last = -1;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t)
        {
            if (t == null) return this;
            t.sequenced = true;
            if (t.loops < 0) t.loops = 1;
            items.Add((duration, t, null));
            duration += t.FullDuration;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add((duration, null, callback));
            return this;
        }

        internal override void NewCycle() { last = -1; }

        internal override void Apply(float eased)
        {
            double time = eased * duration;
            foreach (var (at, tween, call) in items)
            {
                if (tween != null) tween.Goto(time - at);
                else if (at <= time && at > last) call?.Invoke();
            }
            last = time;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();

        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity)
        {
            TweenManager.Tweens.Capacity = Math.Max(TweenManager.Tweens.Count, tweenersCapacity + sequencesCapacity);
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => TweenManager.Make(new TweenerCore<float, float, FloatOptions>(), null, getter, setter, endValue, duration, TweenManager.F);

        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
            => TweenManager.Make(new TweenerCore<int, int, NoOptions>(), null, getter, setter, endValue, duration, TweenManager.I);

        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
            => TweenManager.Make(new TweenerCore<Vector2, Vector2, VectorOptions>(), null, getter, setter, endValue, duration, TweenManager.V2);

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => TweenManager.Make(new TweenerCore<Vector3, Vector3, VectorOptions>(), null, getter, setter, endValue, duration, TweenManager.V3);

        /// <summary>The "virtual" form: calls the setter with a value going from startValue to endValue.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            var t = new TweenerCore<float, float, FloatOptions>();
            t.duration = duration;
            t.apply = e => setter(TweenManager.F(startValue, endValue, e));
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        /// <summary>
        /// The loop count is set at any time here, even on a tween that is already playing. DOTween
        /// ignores SetLoops once a tween has started.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        /// <summary>
        /// The callback is stored, but nothing here calls it, so waypoint changes are never
        /// reported. DOTween calls it as a path tween reaches each waypoint.
        /// </summary>
        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween { t.onWaypoint = action; return t; }

        /// <summary>Turns the moving transform toward its direction of travel along the path.</summary>
        public static TweenerCore<Vector3, Vector3[], PathOptions> SetLookAt(this TweenerCore<Vector3, Vector3[], PathOptions> t, float lookAhead)
        {
            // This only sets a flag that nothing here reads, so the transform is never turned.
            // DOTween orients the target along the path.
            t.lookAt = true;
            return t;
        }
    }
}
