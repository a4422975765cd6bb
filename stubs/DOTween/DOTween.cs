// Replacement for DOTween (stand-in): the manager run by the Unity stand-in's frame loop, eases, DOVirtual and the tween extension methods.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class DOTween
    {
        internal static readonly List<Tween> live = new List<Tween>();

        static DOTween()
        {
            UnityHost.TweenUpdate += Update;
            UnityHost.OnReset += () =>
            {
                foreach (Tween t in live) t.Deactivate();
                live.Clear();
            };
        }

        static void Update(float scaled, float unscaled)
        {
            foreach (Tween t in live.ToArray())
            {
                if (!t.active || !t.playing || t.nested) continue;
                if (!t.Dead)
                {
                    t.elapsed += t.unscaled ? unscaled : scaled;
                    t.Goto((float)t.elapsed, false);
                }
                if (t.active && (t.completed || t.Dead)) t.DoKill(false);
            }
        }

        public static Sequence Sequence()
        {
            return Make(new Sequence(), null, 0);
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return F(null, getter, setter, endValue, duration);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Core<Vector2, VectorOptions>(null, getter, setter, endValue, duration, (a, b) => a + b, (a, b, f) => a + (b - a) * f);
        }

        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return C(null, getter, setter, endValue, duration);
        }

        /// <summary>
        /// The randomness argument is never passed on, so each shake offset is drawn uniformly on
        /// every axis, while DOTween uses randomness to vary the direction of each shake.
        /// </summary>
        public static TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> Shake(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, float strength = 3, int vibrato = 10, float randomness = 90, bool ignoreZAxis = true, bool fadeOut = true)
        {
            return Shake(null, getter, setter, duration, new Vector3(strength, strength, ignoreZAxis ? 0 : strength), vibrato, fadeOut);
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            if (targetOrId == null) return 0;
            foreach (Tween t in live.ToArray())
            {
                if (t.active && t.Has(targetOrId)) { t.DoKill(complete); n++; }
            }
            return n;
        }

        public static int KillAll(bool complete = false)
        {
            Tween[] all = live.ToArray();
            foreach (Tween t in all) t.DoKill(complete);
            return all.Length;
        }

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            return targetOrId != null && live.Exists(t => t.active && t.Has(targetOrId) && (!alsoCheckIfIsPlaying || t.playing));
        }

        internal static T Make<T>(T t, object target, float duration) where T : Tween
        {
            t.target = target;
            t.duration = duration;
            live.Add(t);
            return t;
        }

        internal static TweenerCore<T, T, O> Core<T, O>(object target, DOGetter<T> g, DOSetter<T> s, T end, float d, Func<T, T, T> add, Func<T, T, float, T> lerp) where O : struct
        {
            TweenerCore<T, T, O> t = new TweenerCore<T, T, O>();
            T a = default(T), b = default(T);
            t.startup = () => { a = g(); b = t.relative ? add(a, end) : end; };
            t.apply = f => s(lerp(a, b, f));
            return Make(t, target, d);
        }

        internal static TweenerCore<float, float, FloatOptions> F(object target, DOGetter<float> g, DOSetter<float> s, float end, float d)
        {
            return Core<float, FloatOptions>(target, g, s, end, d, (a, b) => a + b, (a, b, f) => a + (b - a) * f);
        }

        internal static TweenerCore<Vector3, Vector3, VectorOptions> V3(object target, DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 end, float d)
        {
            return Core<Vector3, VectorOptions>(target, g, s, end, d, (a, b) => a + b, (a, b, f) => a + (b - a) * f);
        }

        internal static TweenerCore<Color, Color, ColorOptions> C(object target, DOGetter<Color> g, DOSetter<Color> s, Color end, float d)
        {
            return Core<Color, ColorOptions>(target, g, s, end, d, (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a),
                (a, b, f) => new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f));
        }

        internal static TweenerCore<Color, Color, ColorOptions> Fade(object target, DOGetter<Color> g, DOSetter<Color> s, float end, float d)
        {
            return C(target, g, c => { Color k = g(); k.a = c.a; s(k); }, new Color(0, 0, 0, end), d);
        }

        internal static TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> Shake(object target, DOGetter<Vector3> g, DOSetter<Vector3> s, float d, Vector3 strength, int vibrato, bool fadeOut)
        {
            TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t = new TweenerCore<Vector3, Vector3[], Vector3ArrayOptions>();
            Vector3 a = Vector3.zero;
            t.startup = () =>
            {
                a = g();
                Vector3[] p = t.endValue = new Vector3[Math.Max(2, (int)(vibrato * d)) + 1];
                for (int i = 1; i < p.Length - 1; i++)
                {
                    float k = fadeOut ? 1 - i / (float)(p.Length - 1) : 1;
                    p[i] = new Vector3(strength.x * UnityEngine.Random.Range(-1f, 1f), strength.y * UnityEngine.Random.Range(-1f, 1f), strength.z * UnityEngine.Random.Range(-1f, 1f)) * k;
                }
            };
            t.apply = f =>
            {
                Vector3[] p = t.endValue;
                float x = Math.Min(Math.Max(f, 0f), 1f) * (p.Length - 1);
                int i = Math.Min((int)x, p.Length - 2);
                s(a + p[i] + (p[i + 1] - p[i]) * (x - i));
            };
            t.ease = Ease.Linear;
            return Make(t, target, d);
        }

        internal static void Rel(Tween t)
        {
            t.relative = true;
            Sequence s = t as Sequence;
            if (s != null) foreach (Tween c in s.items) Rel(c);
        }

        internal static bool Gone(object o)
        {
            UnityEngine.Object u = o as UnityEngine.Object;
            if (ReferenceEquals(u, null)) return false;
            Component c = u as Component;
            return u == null || (!ReferenceEquals(c, null) && c.gameObject == null);
        }

        internal static void Call(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static float P(float x, int n)
        {
            float r = 1;
            for (int i = 0; i < n; i++) r *= x;
            return r;
        }

        internal static float Eval(Ease e, float x, float amplitude, float period)
        {
            switch (e)
            {
                case Ease.Linear: return x;
                case Ease.InOutQuad: return x < .5f ? 2 * x * x : 1 - 2 * P(1 - x, 2);
                case Ease.InCubic: return x * x * x;
                case Ease.OutCubic: return 1 - P(1 - x, 3);
                case Ease.InOutCubic: return x < .5f ? 4 * x * x * x : 1 - 4 * P(1 - x, 3);
                case Ease.OutQuint: return 1 - P(1 - x, 5);
                case Ease.InOutSine: return (1 - MathF.Cos(MathF.PI * x)) / 2;
                case Ease.InCirc: return 1 - MathF.Sqrt(Math.Max(0f, 1 - x * x));
                case Ease.OutCirc: return MathF.Sqrt(Math.Max(0f, 1 - P(x - 1, 2)));
                case Ease.OutExpo: return x >= 1 ? 1 : 1 - MathF.Pow(2, -10 * x);
                case Ease.OutElastic:
                    if (x <= 0 || x >= 1) return x <= 0 ? 0 : 1;
                    float p = period > 0 ? period : .3f, a = Math.Max(amplitude, 1f), s = p / (2 * MathF.PI) * MathF.Asin(1 / a);
                    return a * MathF.Pow(2, -10 * x) * MathF.Sin((x - s) * 2 * MathF.PI / p) + 1;
                default: return 1 - P(1 - x, 2);
            }
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Tween t = DOTween.Make(new Tween(), null, delay);
            t.onStep = callback;
            t.unscaled = ignoreTimeScale;
            return t;
        }

        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float v = from;
            return DOTween.To(() => v, x => { v = x; DOTween.Call(() => onVirtualUpdate(x)); }, to, duration);
        }
    }

    public static class TweenExtensions
    {
        public static void Complete(this Tween t)
        {
            if (t != null) t.DoComplete();
        }

        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && t.playing && !t.completed;
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null) t.DoKill(complete);
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null) t.playing = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null) t.playing = true;
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t) { return s.Add(s.duration, t); }
        public static Sequence Join(this Sequence s, Tween t) { return s.Add(s.last, t); }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { return s.Add(atPosition, t); }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.last = s.duration;
            s.duration += Math.Max(interval, 0f);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            return s.Add(s.duration, new Tween { onStep = callback });
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t.SetEase(ease, 0, 0); }

        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            t.ease = ease;
            t.amplitude = amplitude;
            t.period = period;
            return t;
        }

        public static T SetId<T>(this T t, string stringId) where T : Tween { t.id = stringId; return t; }
        public static T SetLink<T>(this T t, GameObject gameObject) where T : Tween { t.link = gameObject; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { return t.SetLoops(loops, t.loopType); }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops < 0 ? -1 : Math.Max(loops, 1);
            t.loopType = loopType;
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween { DOTween.Rel(t); return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }

        /// <summary>
        /// Only closePath is kept here; lockPosition and lockRotation are ignored, while DOTween
        /// applies these axis locks to the path tween.
        /// </summary>
        public static TweenerCore<Vector3, Path, PathOptions> SetOptions(this TweenerCore<Vector3, Path, PathOptions> t, bool closePath, AxisConstraint lockPosition = AxisConstraint.None, AxisConstraint lockRotation = AxisConstraint.None)
        {
            t.endValue.closed = closePath;
            return t;
        }

        /// <summary>
        /// forwardDirection and up are ignored, and the look-ahead only turns the transform about Z
        /// (see FollowPath in Shortcuts.cs), while DOTween orients the object in 3D toward the
        /// point ahead on the path.
        /// </summary>
        public static TweenerCore<Vector3, Path, PathOptions> SetLookAt(this TweenerCore<Vector3, Path, PathOptions> t, float lookAhead, Vector3? forwardDirection = null, Vector3? up = null)
        {
            t.endValue.look = lookAhead;
            return t;
        }
    }
}
