// Stand-in for UnityEngine.Object, Component, Behaviour and MonoBehaviour: identity, destroyed == null,
// Instantiate (a copy of the hierarchy with serialized fields copied), Destroy, Find, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Every object takes a fresh id from a shared counter, and == treats a destroyed object as
    /// equal to null. Clone does the work behind every Instantiate overload: it copies a
    /// GameObject's hierarchy through Life.CloneTree, and any other object by a shallow member
    /// copy.
    /// </summary>
    public class Object
    {
        static int sNextId;
        internal int mId = ++sNextId;
        internal bool mDestroyed;
        string mName = "";

        public virtual string name { get => mName; set => mName = value; }
        public int GetInstanceID() => mId;
        public override int GetHashCode() => mId;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && mDestroyed;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.mDestroyed, bn = b is null || b.mDestroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.mDestroyed;

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => (T)Clone(original, parent, instantiateInWorldSpace, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, true, position, rotation);
        public static Object Instantiate(Object original) => Clone(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Clone(original, parent, instantiateInWorldSpace, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, true, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, true, position, rotation);

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // Reference fields such as lists or arrays stay shared between the copy and the
                // original, unlike Unity, which copies the object's serialized data into the new
                // one.
                var copy = (Object)original.MemberwiseClone();
                copy.mId = ++sNextId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject go = Life.CloneTree(src, map);
            go.name = src.name + "(Clone)";
            go.mTemplate = false;
            Life.sRoots.Add(go);
            if (parent != null) go.transform.SetParentCore(parent, worldStays);
            if (position.HasValue) { go.transform.position = position.Value; go.transform.rotation = rotation.Value; }
            if (go.IsLive) Life.Activate(go);
            return map[original];
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (obj != null) Life.sDestroys.Add((obj, Time.timeAsDouble + t));
        }
        public static void DestroyImmediate(Object obj) => Life.DestroyNow(obj);
        /// <summary>
        /// allowDestroyingAssets is ignored here; Unity refuses to destroy an asset unless it is
        /// true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Life.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.mDontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            var all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var root in Life.sRoots.ToArray())
                if (root.activeSelf) root.GetComponentsInChildren<T>(false, list);
            return list.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;
        public GameObject gameObject => mGameObject;
        public Transform transform => mGameObject?.transform;
        public override string name { get => mGameObject?.name; set => mGameObject.name = value; }

        public T GetComponent<T>() => mGameObject.GetComponent<T>();
        public T[] GetComponents<T>() => mGameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => mGameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => mGameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool mEnabled = true;

        public bool enabled
        {
            get => mEnabled;
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                if (this is MonoBehaviour mb && mb.mAwoken && !mDestroyed && mGameObject.IsLive) Life.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => mEnabled && mGameObject != null && mGameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken, mStarted;

        public Coroutine StartCoroutine(IEnumerator routine) => Life.StartRoutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = Life.Call(this, methodName, value == null ? null : new[] { value }) as IEnumerator;
            return routine == null ? null : Life.StartRoutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine) => Life.StopRoutines(this, co => co.mRoot == routine);
        public void StopCoroutine(Coroutine routine) => Life.StopRoutines(this, co => co == routine);
        public void StopCoroutine(string methodName) => Life.StopRoutines(this, co => co.mName == methodName);
        public void StopAllCoroutines() => Life.StopRoutines(this, co => true);
    }
}
