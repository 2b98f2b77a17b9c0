// Stand-in for Unity's player loop internals: the lifecycle messages (found by reflection), coroutine stepping,
// deferred destroys, hierarchy copies for Instantiate and the blank placeholder filling of serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        static partial void RunBehaviours() => Life.RunFrame();

        /// <summary>Sends OnApplicationQuit to every live behaviour.</summary>
        public static void Quit() => Life.Broadcast("OnApplicationQuit", null);

        /// <summary>Sends OnApplicationPause(paused) to every live behaviour (the phone going to or coming from the background).</summary>
        public static void Pause(bool paused) => Life.Broadcast("OnApplicationPause", new object[] { paused });
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoot;
        internal string mName;
        internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal object mWait;
        internal double mUntil;
        internal int mFrame;
        internal bool mDone;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
        public virtual float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        internal void Complete() { progress = 1f; isDone = true; }
    }

    internal static class Life
    {
        internal static readonly List<GameObject> sRoots = new List<GameObject>();
        internal static readonly List<(Object obj, double at)> sDestroys = new List<(Object, double)>();
        static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> sRoutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> sMethods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<Type, List<FieldInfo>> sFields = new Dictionary<Type, List<FieldInfo>>(), sEngineFields = new Dictionary<Type, List<FieldInfo>>();

        internal static void RunFrame()
        {
            var all = sBehaviours.ToArray();
            foreach (var b in all)
                if (!b.mDestroyed && !b.mStarted && b.isActiveAndEnabled) { b.mStarted = true; Call(b, "Start"); }
            // FixedUpdate runs exactly once per frame here, just before Update, whereas Unity
            // calls it zero or more times per frame to follow its fixed timestep.
            Each(all, "FixedUpdate");
            Each(all, "Update");
            foreach (var co in sRoutines.ToArray())
                if (!co.mDone && Ready(co)) Step(co);
            sRoutines.RemoveAll(co => co.mDone);
            Each(all, "LateUpdate");
            var due = sDestroys.FindAll(d => d.at <= Time.timeAsDouble + 1e-6);
            sDestroys.RemoveAll(d => d.at <= Time.timeAsDouble + 1e-6);
            foreach (var d in due) DestroyNow(d.obj);
            sBehaviours.RemoveAll(b => b.mDestroyed);
        }

        static void Each(MonoBehaviour[] all, string method)
        {
            foreach (var b in all)
                if (b.mStarted && !b.mDestroyed && b.isActiveAndEnabled) Call(b, method);
        }

        internal static void Broadcast(string method, object[] args)
        {
            foreach (var b in sBehaviours.ToArray())
                if (!b.mDestroyed && b.mAwoken) Call(b, method, args);
        }

        static MethodInfo Find(Type type, string name, int argc)
        {
            if (sMethods.TryGetValue((type, name, argc), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == argc && !mi.IsGenericMethodDefinition) { m = mi; break; }
            return sMethods[(type, name, argc)] = m;
        }

        /// <summary>Calls the method of that name on the component, if it has one; a fault is logged, as Unity does.</summary>
        internal static object Call(Component c, string name, object[] args = null)
        {
            var m = Find(c.GetType(), name, args?.Length ?? 0);
            if (m == null) return null;
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        internal static bool HasMethod(Component c, string name, int argc) => Find(c.GetType(), name, argc) != null;

        internal static Component Attach(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = go;
            go.mComponents.Add(c);
            return c;
        }

        /// <summary>A component of the engine or a library stand-in (not the game's): its fields are not placeholder-filled.</summary>
        internal static bool IsStandIn(Type t) => t.Assembly == typeof(Life).Assembly;

        internal static bool IsEngineType(Type t) =>
            typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t.Namespace != null && t.Namespace.StartsWith("UnityEngine")
            && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && !typeof(Transform).IsAssignableFrom(t);

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.mAwoken)
            {
                mb.mAwoken = true;
                sBehaviours.Add(mb);
                Call(mb, "Awake");
            }
            if (mb.mEnabled && !mb.mDestroyed && mb.gameObject.IsLive) Call(mb, "OnEnable");
        }

        /// <summary>Awake/OnEnable for a hierarchy that just became live.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (var c in go.mComponents.ToArray())
                if (c is MonoBehaviour mb && !mb.mDestroyed && go.IsLive) Wake(mb);
            foreach (var child in go.transform.mChildren.ToArray())
                if (child.gameObject.mActive) Activate(child.gameObject);
        }

        /// <summary>OnDisable for a hierarchy that stopped being live; its coroutines stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.mComponents.ToArray())
                if (c is MonoBehaviour mb && mb.mAwoken && !mb.mDestroyed)
                {
                    StopRoutines(mb, co => true);
                    if (mb.mEnabled) Call(mb, "OnDisable");
                }
            foreach (var child in go.transform.mChildren.ToArray())
                if (child.gameObject.mActive) Deactivate(child.gameObject);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.IsLive) Deactivate(go);
                DestroyTree(go);
                var p = go.transform.parent;
                if (p == null) sRoots.Remove(go); else p.mChildren.Remove(go.transform);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    StopRoutines(mb, co => true);
                    if (mb.mEnabled && mb.mAwoken && c.gameObject.IsLive) Call(mb, "OnDisable");
                    if (mb.mAwoken) Call(mb, "OnDestroy");
                }
                c.gameObject.mComponents.Remove(c);
                c.mDestroyed = true;
            }
            else obj.mDestroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.mComponents.ToArray())
                if (c is MonoBehaviour mb && mb.mAwoken && !mb.mDestroyed) { StopRoutines(mb, co => true); Call(mb, "OnDestroy"); }
            foreach (var child in go.transform.mChildren.ToArray()) DestroyTree(child.gameObject);
            foreach (var c in go.mComponents) c.mDestroyed = true;
            go.mDestroyed = true;
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.gameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { mOwner = owner, mRoot = routine, mName = name };
            co.mStack.Push(routine);
            sRoutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopRoutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var co in sRoutines) if (co.mOwner == (object)owner && match(co)) co.mDone = true;
        }

        static bool Ready(Coroutine co)
        {
            if (Time.frameCount <= co.mFrame) return false;
            switch (co.mWait)
            {
                case WaitForSeconds _: return Time.timeAsDouble + 1e-5 >= co.mUntil;
                case Coroutine c: return c.mDone;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction cy:
                    try { return !cy.keepWaiting; }
                    catch (Exception e) { Debug.LogException(e); co.mDone = true; return false; }
                // A yielded value not matched above, including null, resumes on the next frame
                // after Update; Unity resumes WaitForFixedUpdate and WaitForEndOfFrame at other
                // points of the frame.
                default: return true;
            }
        }

        static void Step(Coroutine co)
        {
            co.mFrame = Time.frameCount;
            while (!co.mDone)
            {
                var top = co.mStack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.mDone = true; return; }
                if (co.mDone) return;
                if (!more)
                {
                    co.mStack.Pop();
                    if (co.mStack.Count == 0) co.mDone = true;
                    continue;
                }
                var cur = top.Current;
                if (cur is IEnumerator nested && !(cur is CustomYieldInstruction)) { co.mStack.Push(nested); continue; }
                if (cur is WaitForSeconds w) co.mUntil = Time.timeAsDouble + w.mSeconds;
                co.mWait = cur;
                return;
            }
        }

        /// <summary>Fields Unity's serializer fills: public or [SerializeField], not static, readonly or [NonSerialized].</summary>
        static List<FieldInfo> SerializedFields(Type type, Type stop)
        {
            if (sFields.TryGetValue(type, out var list)) return list;
            list = new List<FieldInfo>();
            for (var t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly) list.Add(f);
            return sFields[type] = list;
        }

        /// <summary>Fills each null serialized field as the missing prefab content would: placeholder children, new instances, empty lists.</summary>
        internal static void Fill(object target, Type type, GameObject go, int depth)
        {
            foreach (var f in SerializedFields(type, typeof(MonoBehaviour)))
            {
                if (f.GetValue(target) != null) continue;
                var v = Blank(f.FieldType, f.Name, go, depth);
                if (v != null) f.SetValue(target, v);
            }
        }

        static object Blank(Type ft, string name, GameObject go, int depth)
        {
            if (ft == typeof(string)) return "";
            if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            // Null GameObject and component fields get a new child object here, whereas Unity
            // leaves the object references of a component added at runtime null.
            if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
            {
                if (ft.IsAbstract || ft == typeof(MonoBehaviour) || ft == typeof(Behaviour) || ft == typeof(Component)) return null;
                var child = new GameObject(name) { mDepth = go.mDepth + 1 };
                child.transform.SetParent(go.transform, false);
                if (ft == typeof(GameObject)) return child;
                if (typeof(Transform).IsAssignableFrom(ft)) return child.transform;
                return child.AddComponent(ft);
            }
            // Nested serializable classes are created only down to depth 3 here, whereas Unity's
            // serializer goes down to its depth limit of 10.
            if (depth >= 3 || !ft.IsClass || ft.IsAbstract || ft == typeof(object) || typeof(Object).IsAssignableFrom(ft) || typeof(Delegate).IsAssignableFrom(ft)
                || typeof(IEnumerable).IsAssignableFrom(ft) || !ft.IsDefined(typeof(SerializableAttribute), false) || ft.GetConstructor(Type.EmptyTypes) == null) return null;
            var obj = Activator.CreateInstance(ft);
            foreach (var f in SerializedFields(ft, typeof(object)))
                if (f.GetValue(obj) == null && Blank(f.FieldType, f.Name, go, depth + 1) is object v) f.SetValue(obj, v);
            return obj;
        }

        /// <summary>Copies a hierarchy (not yet live): the objects, their transforms and components, then the serialized fields, with references into the copied hierarchy remapped.</summary>
        internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var pairs = new List<(Component, Component)>();
            var go = CloneNode(src, null, map, pairs);
            foreach (var (from, to) in pairs)
            {
                bool engine = IsStandIn(from.GetType());
                if (from is Behaviour b) ((Behaviour)to).mEnabled = b.mEnabled;
                foreach (var f in engine ? EngineFields(from.GetType()) : SerializedFields(from.GetType(), typeof(MonoBehaviour)))
                    if (CopyValue(f.GetValue(from), f.FieldType, map, engine ? 3 : 0, out var v)) f.SetValue(to, v);
            }
            return go;
        }

        static GameObject CloneNode(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, true) { mActive = src.mActive, tag = src.tag, layer = src.layer, mDepth = src.mDepth };
            if (parent != null) go.transform.SetParentCore(parent, false);
            map[src] = go;
            map[src.transform] = go.transform;
            var st = (RectTransform)src.transform;
            var t = (RectTransform)go.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            t.anchorMin = st.anchorMin; t.anchorMax = st.anchorMax; t.pivot = st.pivot; t.sizeDelta = st.sizeDelta;
            foreach (var c in src.mComponents)
                if (!(c is Transform)) { var copy = Attach(go, c.GetType()); map[c] = copy; pairs.Add((c, copy)); }
            foreach (var child in src.transform.mChildren) CloneNode(child.gameObject, go.transform, map, pairs);
            return go;
        }

        static List<FieldInfo> EngineFields(Type type)
        {
            if (sEngineFields.TryGetValue(type, out var list)) return list;
            list = new List<FieldInfo>();
            for (var t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly) list.Add(f);
            return sEngineFields[type] = list;
        }

        /// <summary>The copy Unity's serializer would make of a field value; false when the field is not copied (the new component keeps its own).</summary>
        static bool CopyValue(object v, Type ft, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = v;
            if (v == null || v is string || ft.IsValueType) return true;
            if (v is Object o) { if (map.TryGetValue(o, out var m)) copy = m; return true; }
            // Below depth 3 the value is not copied and the new component keeps its own, whereas
            // Unity's serializer copies nested data down to its depth limit of 10.
            if (depth >= 3 || v is Delegate) return false;
            if (v is Array a)
            {
                var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    if (!CopyValue(a.GetValue(i), arr.GetType().GetElementType(), map, depth + 1, out var e)) return false;
                    arr.SetValue(e, i);
                }
                copy = arr;
                return true;
            }
            var t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v)
                {
                    if (!CopyValue(item, t.GetGenericArguments()[0], map, depth + 1, out var e)) return false;
                    list.Add(e);
                }
                copy = list;
                return true;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false) || typeof(IEnumerable).IsAssignableFrom(t) || t.GetConstructor(Type.EmptyTypes) == null) return false;
            copy = Activator.CreateInstance(t);
            foreach (var f in SerializedFields(t, typeof(object)))
                if (CopyValue(f.GetValue(v), f.FieldType, map, depth + 1, out var e)) f.SetValue(copy, e);
            return true;
        }
    }
}
