// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent listener lists (runtime listeners only).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    /// <summary>Listener list; Invoke runs a snapshot so listeners may add or remove listeners meanwhile.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        readonly List<Delegate> mCalls = new List<Delegate>();
        protected void Add(Delegate call) { if (call != null) mCalls.Add(call); }
        protected void Remove(Delegate call) { mCalls.Remove(call); }
        public void RemoveAllListeners() { mCalls.Clear(); }
        protected Delegate[] Calls() { return mCalls.ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        /// <summary>
        /// Persistent listeners set in the Inspector are not kept here; Unity's UnityEvent invokes
        /// those too.
        /// </summary>
        public void Invoke() { foreach (UnityAction c in Calls()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in Calls()) c(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> c in Calls()) c(arg0, arg1); }
    }
}
