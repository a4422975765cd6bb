// Replacement for DOTween (stand-in): the tween, tweener and sequence types with their timeline, enums and delegates.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Holds only part of DOTween's Ease values; the many other curves DOTween defines are missing.
    /// </summary>
    public enum Ease { Linear, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, OutQuint, InOutSine, InCirc, OutCirc, OutExpo, OutElastic }
    public enum LoopType { Restart, Yoyo, Incremental }
    /// <summary>
    /// FastBeyond360, which DOTween defines, is missing here.
    /// </summary>
    public enum RotateMode { Fast, WorldAxisAdd, LocalAxisAdd }
    /// <summary>
    /// CubicBezier, which DOTween defines, is missing here; PathMode below also lacks TopDown2D.
    /// </summary>
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, Sidescroller2D }
    /// <summary>
    /// Only None is defined, while DOTween also has X, Y, Z and W constraints.
    /// </summary>
    public enum AxisConstraint { None }

    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public abstract class ABSSequentiable
    {
    }

    public class Tween : ABSSequentiable
    {
        const float Eps = 1e-4f;
        internal object target, id, link;
        internal float delay, duration, at, pos = -1, amplitude, period;
        internal double elapsed;
        internal int loops = 1, doneLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.Linear;
        internal bool active = true, playing = true, started, completed, unscaled, relative, nested;
        internal TweenCallback onStep, onComplete, onKill;

        internal Tween() { }

        internal float Full { get { return delay + duration * Math.Max(loops, 1); } }
        internal virtual bool Dead { get { return DOTween.Gone(link); } }
        internal virtual void Startup() { }
        internal virtual void Render(float time, int loop, bool mute) { }
        internal virtual void Rewind() { }

        // t is the time since the tween began, its delay included; mute silences nested callbacks (Complete/Kill(true)).
        internal void Goto(float t, bool mute)
        {
            pos = t;
            if (!started && t < delay - Eps) return;
            if (!started) { started = true; Startup(); }
            float e = Math.Max(0f, t - delay);
            bool done = loops >= 0 && e >= duration * loops - Eps;
            int loop = done ? loops - 1 : duration > 0 ? (int)(e / duration) : 0;
            if (loop < doneLoops) doneLoops = loop;
            for (; doneLoops < loop; doneLoops++)
            {
                Render(duration, doneLoops, mute);
                Fire(onStep, mute);
                if (!active) return;
                if (loopType != LoopType.Yoyo) Rewind();
            }
            Render(done ? duration : e - loop * duration, loop, mute);
            if (done && !completed && active)
            {
                completed = true;
                Fire(onStep, mute);
                Fire(onComplete, mute);
            }
            else if (!done) completed = false;
        }

        void Fire(TweenCallback cb, bool mute)
        {
            if (!nested || !mute) DOTween.Call(cb);
        }

        internal void Reset()
        {
            if (started) Rewind();
            completed = false;
            doneLoops = 0;
            pos = -1;
        }

        internal virtual bool Has(object o)
        {
            return ReferenceEquals(o, this) || Equals(id, o) || ReferenceEquals(target, o);
        }

        internal virtual void Deactivate() { active = false; }

        internal void DoKill(bool complete)
        {
            if (!active || nested) return;
            if (complete) DoComplete();
            if (!active) return;
            Deactivate();
            DOTween.live.Remove(this);
            DOTween.Call(onKill);
        }

        internal void DoComplete()
        {
            if (!active || nested) return;
            if (loops < 0) loops = doneLoops + 1;
            Goto(Full, true);
            if (active) DoKill(false);
        }
    }

    public class Tweener : Tween
    {
        internal Action startup;
        internal Action<float> apply;
        bool failed;

        internal Tweener() { ease = Ease.OutQuad; }

        internal override bool Dead { get { return failed || base.Dead || DOTween.Gone(target); } }

        internal override void Startup()
        {
            if (Dead || startup == null) return;
            try { startup(); }
            catch (Exception e) { failed = true; Debug.LogException(e); }
        }

        internal override void Render(float time, int loop, bool mute)
        {
            if (Dead) return;
            float x = duration > 0 ? time / duration : 1;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) x = 1 - x;
            float f = DOTween.Eval(ease, x, amplitude, period) + (loopType == LoopType.Incremental ? loop : 0);
            try { apply(f); }
            catch (Exception e) { failed = true; Debug.LogException(e); }
        }

        internal override void Rewind() { Render(0, 0, true); }
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<Tween> items = new List<Tween>();
        internal float last, cur;

        internal Sequence() { }

        internal Sequence Add(float at, Tween t)
        {
            DOTween.live.Remove(t);
            t.nested = true;
            t.at = last = at;
            if (t.loops < 0) t.loops = 1;
            if (relative) DOTween.Rel(t);
            items.Add(t);
            duration = Math.Max(duration, at + t.Full);
            return this;
        }

        internal override void Deactivate()
        {
            base.Deactivate();
            foreach (Tween c in items) c.Deactivate();
        }

        internal override void Rewind()
        {
            cur = 0;
            for (int i = items.Count - 1; i >= 0; i--) items[i].Reset();
        }

        internal override void Render(float time, int loop, bool mute)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1) time = duration - time;
            float st = duration > 0 ? DOTween.Eval(ease, time / duration, amplitude, period) * duration : 0;
            bool back = st < cur;
            cur = st;
            for (int k = 0; k < items.Count && active; k++)
            {
                Tween c = items[back ? items.Count - 1 - k : k];
                if (st < c.at && c.pos < 0) continue;
                float ct = Math.Min(Math.Max(st - c.at, 0f), c.Full);
                if (ct != c.pos) c.Goto(ct, mute);
            }
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal T2 endValue;

        internal TweenerCore() { }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
    public struct VectorOptions { }
    public struct ColorOptions { }
    public struct QuaternionOptions { }
    public struct PathOptions { }
    public struct Vector3ArrayOptions { }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    public class Path
    {
        internal readonly List<Vector3> points = new List<Vector3>();
        internal bool closed;
        internal float look;

        internal Vector3 At(float f)
        {
            float left = 0;
            for (int i = 1; i < points.Count; i++) left += Vector3.Distance(points[i - 1], points[i]);
            left *= Math.Min(Math.Max(f, 0f), 1f);
            for (int i = 1; i < points.Count; i++)
            {
                float len = Vector3.Distance(points[i - 1], points[i]);
                if (left <= len && len > 0) return points[i - 1] + (points[i] - points[i - 1]) * (left / len);
                left -= len;
            }
            return points[points.Count - 1];
        }
    }
}
