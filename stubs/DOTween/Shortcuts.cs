// Replacement for DOTween (stand-in): shortcut tweens on Transform, Camera, Light, AudioSource, SpriteRenderer and UI Image/Text.
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // kind: 0 position, 1 localPosition, 2 localScale; axis: -1 all, 0 x, 1 y.
        static Vector3 Get(Transform t, int kind) { return kind == 0 ? t.position : kind == 1 ? t.localPosition : t.localScale; }

        static void Set(Transform t, int kind, Vector3 v)
        {
            if (kind == 0) t.position = v;
            else if (kind == 1) t.localPosition = v;
            else t.localScale = v;
        }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;
        }

        static TweenerCore<Vector3, Vector3, VectorOptions> Vec(Transform t, int kind, int axis, Vector3 end, float d, bool snapping)
        {
            return DOTween.V3(t, () => Get(t, kind), v =>
            {
                v = Snap(v, snapping);
                Vector3 c = axis < 0 ? v : Get(t, kind);
                if (axis == 0) c.x = v.x;
                else if (axis == 1) c.y = v.y;
                Set(t, kind, c);
            }, end, d);
        }

        static float Delta(float from, float to)
        {
            float d = (to - from) % 360;
            return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
        }

        static TweenerCore<Quaternion, Vector3, QuaternionOptions> Rotate(Transform t, bool local, Vector3 end, float d, RotateMode mode)
        {
            TweenerCore<Quaternion, Vector3, QuaternionOptions> tw = new TweenerCore<Quaternion, Vector3, QuaternionOptions>();
            Vector3 a = Vector3.zero, by = Vector3.zero;
            tw.startup = () =>
            {
                // Any mode other than Fast simply adds the end angles to the start Euler angles,
                // so WorldAxisAdd and LocalAxisAdd are not rotations about world or local axes as
                // they are in DOTween.
                a = (local ? t.localRotation : t.rotation).eulerAngles;
                by = mode != RotateMode.Fast || tw.relative ? end : new Vector3(Delta(a.x, end.x), Delta(a.y, end.y), Delta(a.z, end.z));
            };
            tw.apply = f =>
            {
                Quaternion q = Quaternion.Euler(a + by * f);
                if (local) t.localRotation = q;
                else t.rotation = q;
            };
            return DOTween.Make(tw, t, d);
        }

        // kind: 0 position, 1 localPosition, 2 rotation, 3 localRotation; adds only its own change, so tweens stack.
        static Tweener Blend(Transform t, int kind, Vector3 by, float d)
        {
            TweenerCore<Vector3, Vector3, VectorOptions> tw = new TweenerCore<Vector3, Vector3, VectorOptions>();
            Vector3 done = Vector3.zero;
            tw.apply = f =>
            {
                Vector3 step = by * f - done;
                done = by * f;
                if (kind == 0) t.position += step;
                else if (kind == 1) t.localPosition += step;
                else if (kind == 2) t.rotation = Quaternion.Euler(t.rotation.eulerAngles + step);
                else t.localRotation = Quaternion.Euler(t.localRotation.eulerAngles + step);
            };
            return DOTween.Make(tw, t, d);
        }

        static Sequence Jump(Transform t, int kind, Vector3 end, float power, int numJumps, float d, bool snapping)
        {
            TweenerCore<Vector3, Vector3, VectorOptions> tw = new TweenerCore<Vector3, Vector3, VectorOptions>();
            Vector3 a = Vector3.zero, b = Vector3.zero;
            tw.startup = () => { a = Get(t, kind); b = tw.relative ? a + end : end; };
            tw.apply = f =>
            {
                Vector3 v = a + (b - a) * f;
                // Each hop is a sine-shaped arc added to y during one linear move, so the hops
                // differ in shape from DOTween's eased up-and-down hops, though they start and end
                // at the same heights.
                v.y += power * Math.Abs(MathF.Sin(MathF.PI * numJumps * f));
                Set(t, kind, Snap(v, snapping));
            };
            tw.ease = Ease.Linear;
            Sequence s = DOTween.Sequence().Append(DOTween.Make(tw, t, d));
            s.target = t;
            return s;
        }

        static TweenerCore<Vector3, Path, PathOptions> FollowPath(Transform t, int kind, Vector3[] path, float d)
        {
            TweenerCore<Vector3, Path, PathOptions> tw = new TweenerCore<Vector3, Path, PathOptions>();
            Path p = tw.endValue = new Path();
            tw.startup = () =>
            {
                Vector3 a = Get(t, kind);
                p.points.Add(a);
                foreach (Vector3 w in path) p.points.Add(tw.relative ? a + w : w);
                if (p.closed) p.points.Add(a);
            };
            tw.apply = f =>
            {
                Vector3 v = p.At(f);
                Set(t, kind, v);
                if (p.look <= 0) return;
                Vector3 dir = p.At(f + p.look) - v;
                // Look-ahead replaces the world rotation with a rotation about Z alone, taken from
                // the x/y direction toward the point ahead, unlike DOTween, which aims the object
                // in 3D.
                if (dir.magnitude > 0) t.rotation = Quaternion.Euler(0, 0, MathF.Atan2(dir.y, dir.x) * 180 / MathF.PI);
            };
            return DOTween.Make(tw, t, d);
        }

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) { return Vec(target, 0, -1, endValue, duration, snapping); }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) { return Vec(target, 0, 0, new Vector3(endValue, 0, 0), duration, snapping); }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) { return Vec(target, 0, 1, new Vector3(0, endValue, 0), duration, snapping); }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) { return Vec(target, 1, -1, endValue, duration, snapping); }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) { return Vec(target, 1, 0, new Vector3(endValue, 0, 0), duration, snapping); }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) { return Vec(target, 1, 1, new Vector3(0, endValue, 0), duration, snapping); }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration) { return Vec(target, 2, -1, endValue, duration, false); }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration) { return Vec(target, 2, -1, new Vector3(endValue, endValue, endValue), duration, false); }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleX(this Transform target, float endValue, float duration) { return Vec(target, 2, 0, new Vector3(endValue, 0, 0), duration, false); }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration) { return Vec(target, 2, 1, new Vector3(0, endValue, 0), duration, false); }

        /// <summary>
        /// The snapping argument is ignored by both blendable moves, so positions are never
        /// rounded, unlike DOTween, which rounds them when snapping is true.
        /// </summary>
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false) { return Blend(target, 0, byValue, duration); }
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false) { return Blend(target, 1, byValue, duration); }
        /// <summary>
        /// The mode argument is ignored by both blendable rotations; each frame's change is added
        /// to the Euler angles rather than applied as a rotation the way DOTween does.
        /// </summary>
        public static Tweener DOBlendableRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast) { return Blend(target, 2, byValue, duration); }
        public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast) { return Blend(target, 3, byValue, duration); }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) { return Rotate(target, false, endValue, duration, mode); }
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) { return Rotate(target, true, endValue, duration, mode); }

        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false) { return Jump(target, 0, endValue, jumpPower, numJumps, duration, snapping); }
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false) { return Jump(target, 1, endValue, jumpPower, numJumps, duration, snapping); }

        /// <summary>
        /// pathType, pathMode, resolution and gizmoColor are ignored; the transform always moves
        /// along straight segments at constant speed by distance, so a CatmullRom path is not
        /// curved as it would be in DOTween.
        /// </summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) { return FollowPath(target, 0, path, duration); }
        public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) { return FollowPath(target, 1, path, duration); }

        /// <summary>
        /// Every shake shortcut here ignores randomness, unlike DOTween, which uses it to vary the
        /// shake direction.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return DOTween.Shake(target, () => target.position, v => target.position = Snap(v, snapping), duration, strength, vibrato, fadeOut);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return target.DOShakePosition(duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut);
        }

        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return DOTween.Shake(target, () => target.localScale, v => target.localScale = v, duration, strength, vibrato, fadeOut);
        }

        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return DOTween.Shake(target, () => target.transform.position, v => target.transform.position = v, duration, new Vector3(strength, strength, strength), vibrato, fadeOut);
        }

        public static Tweener DOShakeRotation(this Camera target, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return DOTween.Shake(target, () => target.transform.localRotation.eulerAngles, v => target.transform.localRotation = Quaternion.Euler(v), duration, new Vector3(strength, strength, strength), vibrato, fadeOut);
        }

        public static TweenerCore<float, float, FloatOptions> DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return DOTween.F(target, () => target.orthographicSize, v => target.orthographicSize = v, endValue, duration);
        }

        public static TweenerCore<float, float, FloatOptions> DOIntensity(this Light target, float endValue, float duration)
        {
            return DOTween.F(target, () => target.intensity, v => target.intensity = v, endValue, duration);
        }

        public static TweenerCore<float, float, FloatOptions> DOFade(this AudioSource target, float endValue, float duration)
        {
            return DOTween.F(target, () => target.volume, v => target.volume = v, endValue, duration);
        }
    }

    public static class DOTweenModuleSprite
    {
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return DOTween.C(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }
    }

    public static class DOTweenModuleUI
    {
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Image target, Color endValue, float duration)
        {
            return DOTween.C(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Text target, float endValue, float duration)
        {
            return DOTween.Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }
    }
}
