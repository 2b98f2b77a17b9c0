// Stand-in for UnityEngine.GameObject: components, active state, Find, AddComponent/GetComponent
// (a missing engine component is added on GetComponent, as a blank placeholder of the prefab's content).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActive = true, mTemplate, mDontDestroy;
        internal int mDepth;
        readonly Transform mTransform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool template)
        {
            this.name = name;
            mTemplate = template;
            // Every object gets a RectTransform here, whereas a GameObject created in Unity gets a
            // plain Transform.
            mTransform = new RectTransform { mGameObject = this };
            mComponents.Add(mTransform);
            if (!template) Life.sRoots.Add(this);
        }

        public Transform transform => mTransform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is stored as the tag here, whereas Unity throws when the tag is not defined
        /// in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored as the layer here, whereas Unity accepts only 0 to 31 and logs an
        /// error for other values.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public bool activeSelf => mActive;
        public bool activeInHierarchy => mActive && (mTransform.parent == null || mTransform.parent.gameObject.activeInHierarchy);
        internal bool IsLive => !mDestroyed && activeInHierarchy && !mTransform.root.gameObject.mTemplate;

        public void SetActive(bool value)
        {
            if (mActive == value) return;
            bool was = IsLive;
            mActive = value;
            if (was != IsLive) { if (was) Life.Deactivate(this); else Life.Activate(this); }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (FindComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            var c = Life.Attach(this, type);
            if (c is MonoBehaviour mb)
            {
                if (mDepth < 3 && !Life.IsStandIn(type)) Life.Fill(c, type, this, 0);
                if (IsLive && !c.mDestroyed) Life.Wake(mb);
            }
            return c;
        }

        internal Component FindComponent(Type type)
        {
            foreach (var c in mComponents) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            var c = FindComponent(type);
            if (c != null || mDestroyed || !Life.IsEngineType(type)) return c;
            return AddComponent(type);
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in mComponents) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.Count > 0 ? list[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }

        internal void GetComponentsInChildren<T>(bool includeInactive, List<T> list)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (var c in mComponents) if (c is T t) list.Add(t);
            foreach (var child in mTransform.mChildren.ToArray()) child.gameObject.GetComponentsInChildren(includeInactive, list);
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string[] parts = name.TrimStart('/').Split('/');
            foreach (var root in Life.sRoots.ToArray())
            {
                if (!root.activeSelf) continue;
                GameObject found;
                if (!name.StartsWith("/")) found = FindDeep(root, parts);
                else found = root.name != parts[0] ? null : parts.Length == 1 ? root : root.transform.FindExisting(string.Join("/", parts, 1, parts.Length - 1))?.gameObject;
                if (found != null && found.activeInHierarchy) return found;
            }
            return null;
        }

        /// <summary>A path without a leading '/' may start at any depth.</summary>
        static GameObject FindDeep(GameObject go, string[] parts)
        {
            if (!go.activeSelf) return null;
            if (go.name == parts[0])
            {
                var end = parts.Length == 1 ? go : go.transform.FindExisting(string.Join("/", parts, 1, parts.Length - 1))?.gameObject;
                if (end != null && end.activeInHierarchy) return end;
            }
            foreach (var child in go.mTransform.mChildren.ToArray())
            {
                var found = FindDeep(child.gameObject, parts);
                if (found != null) return found;
            }
            return null;
        }
    }
}
