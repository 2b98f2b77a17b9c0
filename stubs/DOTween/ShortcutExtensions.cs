// Stand-in for DOTween's shortcuts (ShortcutExtensions and the UI module): DOMove, DOScale, DORotate, DOLookAt,
// DOPath, the blendable tweens, DOAnchorPos, DOSizeDelta, DOFade, DOColor, DOFillAmount and DOVector.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;
using M = DG.Tweening.Core.TweenManager;
using V3Core = DG.Tweening.Core.TweenerCore<UnityEngine.Vector3, UnityEngine.Vector3, DG.Tweening.Plugins.Options.VectorOptions>;
using V2Core = DG.Tweening.Core.TweenerCore<UnityEngine.Vector2, UnityEngine.Vector2, DG.Tweening.Plugins.Options.VectorOptions>;
using FCore = DG.Tweening.Core.TweenerCore<float, float, DG.Tweening.Plugins.Options.FloatOptions>;
using CCore = DG.Tweening.Core.TweenerCore<UnityEngine.Color, UnityEngine.Color, DG.Tweening.Plugins.Options.ColorOptions>;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping argument is never read here, in this method and in the other shortcuts that
        /// take it. In DOTween, snapping set to true rounds the tweened values to whole numbers.
        /// </summary>
        public static V3Core DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => M.Make(new V3Core(), target, () => target.position, v => target.position = v, endValue, duration, M.V3);

        public static V3Core DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => M.Make(new V3Core(), target, () => target.position.x, x => { var p = target.position; p.x = x; target.position = p; }, endValue, duration, M.F);

        public static V3Core DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => M.Make(new V3Core(), target, () => target.position.y, y => { var p = target.position; p.y = y; target.position = p; }, endValue, duration, M.F);

        public static V3Core DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => M.Make(new V3Core(), target, () => target.localPosition, v => target.localPosition = v, endValue, duration, M.V3);

        public static V3Core DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => M.Make(new V3Core(), target, () => target.localPosition.y, y => { var p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration, M.F);

        public static V3Core DOScale(this Transform target, Vector3 endValue, float duration)
            => M.Make(new V3Core(), target, () => target.localScale, v => target.localScale = v, endValue, duration, M.V3);

        public static V3Core DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        /// <summary>
        /// Every mode other than FastBeyond360 turns here by the nearest way to endValue. That
        /// includes WorldAxisAdd and LocalAxisAdd, for which DOTween instead adds endValue to the
        /// current rotation.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(target, false, duration, from => mode == RotateMode.FastBeyond360 ? endValue : Nearest(from, endValue));

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(target, true, duration, from => mode == RotateMode.FastBeyond360 ? endValue : Nearest(from, endValue));

        /// <summary>Turns the transform to face a world position; a Y constraint turns it around the Y axis only.</summary>
        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration, AxisConstraint axisConstraint = AxisConstraint.None, Vector3? up = null)
            => Rotate(target, false, duration, from =>
            {
                // The up argument is never read. Look always gives zero roll, as with the world
                // up, whereas DOTween builds the look rotation with the given up vector.
                var p = target.position;
                var d = new Vector3(towards.x - p.x, towards.y - p.y, towards.z - p.z);
                if (d.x == 0 && d.y == 0 && d.z == 0) return from;
                var look = Look(d);
                if (axisConstraint == AxisConstraint.Y) look = new Vector3(from.x, look.y, from.z);
                else if (axisConstraint == AxisConstraint.X) look = new Vector3(look.x, from.y, from.z);
                return Nearest(from, look);
            });

        /// <summary>Moves through the waypoints in order (straight segments) from the position at start.</summary>
        public static TweenerCore<Vector3, Vector3[], PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathType, pathMode, resolution and gizmoColor are never read, so every path here is
            // straight segments. DOTween draws a CatmullRom path as a curve through the waypoints.
            var t = new TweenerCore<Vector3, Vector3[], PathOptions>();
            var pts = new Vector3[path.Length + 1];
            var len = new float[pts.Length];
            int reached = -1;
            t.target = target;
            t.duration = duration;
            t.begin = () =>
            {
                pts[0] = target.position;
                path.CopyTo(pts, 1);
                for (int i = 1; i < pts.Length; i++) len[i] = len[i - 1] + Distance(pts[i - 1], pts[i]);
            };
            t.apply = e =>
            {
                if (path.Length == 0) return;
                float d = e * len[len.Length - 1];
                int i = 0;
                while (i < pts.Length - 2 && len[i + 1] <= d) i++;
                float seg = len[i + 1] - len[i];
                Vector3 a = pts[i], b = pts[i + 1];
                target.position = M.V3(a, b, seg > 0 ? (d - len[i]) / seg : 1);
                if (t.lookAt && seg > 0) target.eulerAngles = Look(new Vector3(b.x - a.x, b.y - a.y, b.z - a.z));
                while (reached < i) { reached++; t.onWaypoint?.Invoke(reached); }
            };
            return t;
        }

        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
            => Blend(target, () => target.position, v => target.position = v, byValue, duration);

        public static Tweener DOBlendableRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
            => Blend(target, () => target.eulerAngles, v => target.eulerAngles = v, byValue, duration);

        public static Tweener DOBlendableScaleBy(this Transform target, Vector3 byValue, float duration)
            => Blend(target, () => target.localScale, v => target.localScale = v, byValue, duration);

        public static TweenerCore<Vector4, Vector4, VectorOptions> DOVector(this Material target, Vector4 endValue, string property, float duration)
            => M.Make(new TweenerCore<Vector4, Vector4, VectorOptions>(), target, () => target.GetVector(property), v => target.SetVector(property, v), endValue, duration, M.V4);

        public static V2Core DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => M.Make(new V2Core(), target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, M.V2);

        public static V2Core DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
            => M.Make(new V2Core(), target, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration, M.F);

        public static V2Core DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
            => M.Make(new V2Core(), target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration, M.F);

        public static V2Core DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => M.Make(new V2Core(), target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, M.V2);

        public static FCore DOFade(this CanvasGroup target, float endValue, float duration)
            => M.Make(new FCore(), target, () => target.alpha, a => target.alpha = a, endValue, duration, M.F);

        public static CCore DOFade(this Graphic target, float endValue, float duration)
            => M.Make(new CCore(), target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration, M.F);

        public static CCore DOColor(this Graphic target, Color endValue, float duration)
            => M.Make(new CCore(), target, () => target.color, c => target.color = c, endValue, duration, M.C);

        public static FCore DOFillAmount(this Image target, float endValue, float duration)
            => M.Make(new FCore(), target, () => target.fillAmount, f => target.fillAmount = f, endValue, duration, M.F);

        static Tweener Rotate(Transform target, bool local, float duration, Func<Vector3, Vector3> end)
        {
            var t = new V3Core();
            Vector3 from = default, to = default;
            t.target = target;
            t.duration = duration;
            t.begin = () => { from = local ? target.localEulerAngles : target.eulerAngles; to = end(from); };
            t.apply = e => { var v = M.V3(from, to, e); if (local) target.localEulerAngles = v; else target.eulerAngles = v; };
            t.incr = () => { var a = from; from = to; to = M.V3(a, to, 2); };
            return t;
        }

        static Tweener Blend(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 by, float duration)
        {
            var t = new V3Core();
            Vector3 last = default;
            t.target = target;
            t.duration = duration;
            t.apply = e =>
            {
                var v = M.V3(default, by, e);
                var c = get();
                set(new Vector3(c.x + v.x - last.x, c.y + v.y - last.y, c.z + v.z - last.z));
                last = v;
            };
            t.incr = () => last = default;
            return t;
        }

        static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

        /// <summary>Euler angles (pitch, yaw, 0) that face the direction, as Quaternion.LookRotation gives.</summary>
        static Vector3 Look(Vector3 d)
            => new Vector3(-(float)(Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);

        /// <summary>The end angles nearest to the start, each axis turning at most 180 degrees.</summary>
        static Vector3 Nearest(Vector3 from, Vector3 end)
            => new Vector3(from.x + Delta(from.x, end.x), from.y + Delta(from.y, end.y), from.z + Delta(from.z, end.z));

        static float Delta(float a, float b) => ((b - a) % 360 + 540) % 360 - 180;
    }
}
