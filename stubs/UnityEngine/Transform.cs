// Stand-in for UnityEngine.Transform and RectTransform: hierarchy, sibling order, Find (a missing child is made
// as a blank placeholder), and a simple spatial model (world = parent world + parent rotation * (parent scale * local)).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Position, rotation and scale are stored as local values and resolved up the parent chain on
    /// every read. SetParentCore moves a transform between Life.sRoots and its parent's child list.
    /// SetParent wraps it and fires activation or deactivation when the object's live state flips.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> mChildren = new List<Transform>();
        Transform mParent;
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => mParent; set => SetParent(value); }
        public Transform root => mParent == null ? this : mParent.root;
        public int childCount => mChildren.Count;
        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list, unlike Unity,
        /// which throws a UnityException for a child out of bounds.
        /// </summary>
        public Transform GetChild(int index) => mChildren[index];

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool was = gameObject.IsLive;
            SetParentCore(p, worldPositionStays);
            bool now = gameObject.IsLive;
            if (was != now) { if (was) Life.Deactivate(gameObject); else Life.Activate(gameObject); }
        }

        internal void SetParentCore(Transform p, bool worldPositionStays)
        {
            if (p == mParent) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (mParent == null) Life.sRoots.Remove(gameObject); else mParent.mChildren.Remove(this);
            mParent = p;
            if (p == null) { if (!gameObject.mTemplate) Life.sRoots.Add(gameObject); }
            else p.mChildren.Add(this);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            Vector3 ps = p == null ? Vector3.one : p.lossyScale;
            localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
        }

        static float Div(float a, float b) => b == 0 ? a : a / b;

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        void SetSiblingIndex(int index)
        {
            // A root object keeps its place here, unlike Unity, where root objects can be
            // reordered too.
            if (mParent == null) return;
            mParent.mChildren.Remove(this);
            mParent.mChildren.Insert(Math.Max(0, Math.Min(index, mParent.mChildren.Count)), this);
        }

        /// <summary>Finds the child at the path; a missing one is made as a placeholder child (the prefab's content is not here).</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = t.FindChild(part);
                // Unity's Find returns null at this point.
                if (next == null)
                {
                    var go = new GameObject(part) { mDepth = t.gameObject.mDepth + 1 };
                    go.transform.SetParentCore(t, false);
                    next = go.transform;
                }
                t = next;
            }
            return t;
        }

        internal Transform FindExisting(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
                if (part.Length > 0 && (t = t.FindChild(part)) == null) return null;
            return t;
        }

        Transform FindChild(string name)
        {
            foreach (var c in mChildren) if (c.gameObject.name == name) return c;
            return null;
        }

        public Vector3 lossyScale => mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale);
        public Vector3 position
        {
            get => mParent == null ? localPosition : mParent.TransformPoint(localPosition);
            set => localPosition = mParent == null ? value : mParent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => mParent == null ? localRotation : mParent.rotation * localRotation;
            set => localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, lossyScale);

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir);
        }
        public void LookAt(Transform target) => LookAt(target.position);

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }

        public Rect rect
        {
            get
            {
                Vector2 size = sizeDelta;
                if (parent is RectTransform p) size += Vector2.Scale(p.rect.size, anchorMax - anchorMin);
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
            set
            {
                Vector2 d = value - offsetMin;
                sizeDelta -= d;
                anchoredPosition += Vector2.Scale(d, Vector2.one - pivot);
            }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set
            {
                Vector2 d = value - offsetMax;
                sizeDelta += d;
                anchoredPosition += Vector2.Scale(d, pivot);
            }
        }
    }
}
