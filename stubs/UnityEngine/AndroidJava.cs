// Stand-in for Unity's Android Java bridge (AndroidJavaClass/AndroidJavaObject, UnitySendMessage): calls go to
// phone-side stand-in classes marked [JavaClass("java.class.Name")] in this assembly (stubs/Android).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The phone side of one Java class or object; unanswered calls give null.</summary>
    public abstract class AndroidStandIn
    {
        public virtual object Call(string method, object[] args) { return null; }
        public virtual object CallStatic(string method, object[] args) { return null; }
        public virtual object GetStatic(string field) { return null; }
    }

    /// <summary>A Java Runnable made from a C# delegate (for example for Activity.runOnUiThread).</summary>
    public delegate void AndroidJavaRunnable();

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class JavaClassAttribute : Attribute
    {
        public readonly string Name;
        public JavaClassAttribute(string name) { Name = name; }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal AndroidStandIn mStandIn;
        readonly string mName;

        /// <summary>
        /// This stub has no public constructor. Unity's AndroidJavaObject has a public
        /// AndroidJavaObject(string className, params object[] args).
        /// </summary>
        internal AndroidJavaObject(AndroidStandIn standIn, string name) { mStandIn = standIn; mName = name; }

        public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return Answer<ReturnType>(mStandIn?.Call(methodName, Unwrap(args)), methodName);
        }
        public void CallStatic(string methodName, params object[] args) { CallStatic<object>(methodName, args); }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return Answer<ReturnType>(mStandIn?.CallStatic(methodName, Unwrap(args)), methodName);
        }
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return Answer<FieldType>(mStandIn?.GetStatic(fieldName), fieldName);
        }
        /// <summary>
        /// Dispose releases nothing in this stub, unlike Unity, where it frees the reference to the
        /// Java object.
        /// </summary>
        public void Dispose() { }

        static object[] Unwrap(object[] args)
        {
            return (args ?? new object[0]).Select(a => a is AndroidJavaObject o ? o.mStandIn : a).ToArray();
        }

        T Answer<T>(object value, string member)
        {
            if (mStandIn == null) Debug.Log("AndroidJava: no stand-in for " + mName + ", " + member + " answers default");
            if (value == null) return default(T);
            if (value is T t) return t;
            if (value is AndroidStandIn s && typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(s, s.GetType().Name);
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly Dictionary<string, AndroidStandIn> mStandIns = new Dictionary<string, AndroidStandIn>();

        public AndroidJavaClass(string className) : base(Find(className), className) { }

        static AndroidStandIn Find(string className)
        {
            lock (mStandIns)
            {
                if (!mStandIns.TryGetValue(className, out var standIn))
                {
                    var type = typeof(AndroidStandIn).Assembly.GetTypes().FirstOrDefault(t => !t.IsAbstract && typeof(AndroidStandIn).IsAssignableFrom(t)
                        && t.GetCustomAttribute<JavaClassAttribute>()?.Name == className);
                    standIn = type == null ? null : (AndroidStandIn)Activator.CreateInstance(type, true);
                    mStandIns[className] = standIn;
                }
                return standIn;
            }
        }
    }

    /// <summary>How the phone answers the game (Unity's UnitySendMessage).</summary>
    public static class AndroidBridge
    {
        /// <summary>On the next frame, calls methodName(message) (or methodName()) on each MonoBehaviour of the active GameObject named objectName.</summary>
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            Engine.Post(() =>
            {
                var go = GameObject.Find(objectName);
                if (go == null) { Debug.LogWarning("UnitySendMessage: no GameObject " + objectName + " for " + methodName); return; }
                foreach (var behaviour in go.GetComponents<MonoBehaviour>())
                {
                    for (var type = behaviour.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
                    {
                        var methods = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == methodName).ToList();
                        var withText = methods.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(string));
                        var method = withText ?? methods.FirstOrDefault(m => m.GetParameters().Length == 0);
                        if (method == null) continue;
                        try { method.Invoke(behaviour, withText != null ? new object[] { message } : null); }
                        catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
                        break;
                    }
                }
            });
        }
    }
}
