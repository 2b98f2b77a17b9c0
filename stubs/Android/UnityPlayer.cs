// Stand-in for the phone side of the game's Java bridge: com.unity3d.player.UnityPlayer and the game's Android
// activity (UnityPlayer.currentActivity), which hands each method the game calls to the SDK stand-ins beside it.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace Android
{
    [JavaClass("com.unity3d.player.UnityPlayer")]
    public class UnityPlayer : AndroidStandIn
    {
        public override object GetStatic(string field) { return field == "currentActivity" ? GameActivity.Current : null; }
    }

    /// <summary>The game's activity: a method is answered by the public static method of that name in one of the parts.</summary>
    public class GameActivity : AndroidStandIn
    {
        public static readonly GameActivity Current = new GameActivity();
        static readonly Type[] Parts = { typeof(AdSdk), typeof(WeChatSdk), typeof(Umeng), typeof(Xiaoman), typeof(GameActivity) };

        /// <summary>Origin of the game's server stand-in (GAME_SERVER), where avatars are served.</summary>
        public static string ServerOrigin { get { return (Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1").TrimEnd('/'); } }

        public static GameActivity getApplicationContext() { return Current; }
        /// <summary>True while a runnable runs on the UI thread; the game's own (engine) thread has no Looper.</summary>
        public static bool OnUiThread { get; private set; }
        public static void runOnUiThread(AndroidJavaRunnable action) { OnUiThread = true; try { action(); } finally { OnUiThread = false; } }
        public static AndroidStandIn getSystemService(string name) { return name == "vibrator" ? new Vibrator() : null; }

        /// <summary>Replies to the game (UnitySendMessage); Print writes what the phone shows as a line on stdout.</summary>
        public static void Reply(string objectName, string methodName, string message) { AndroidBridge.UnitySendMessage(objectName, methodName, message); }
        public static void Print(string line) { Console.WriteLine(line); }

        public override object Call(string method, object[] args)
        {
            foreach (var part in Parts)
            {
                var m = part.GetMethod(method, BindingFlags.Public | BindingFlags.Static);
                if (m == null) continue;
                var ps = m.GetParameters();
                var a = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                    a[i] = i >= args.Length || args[i] == null ? (ps[i].HasDefaultValue ? ps[i].DefaultValue : null)
                        : ps[i].ParameterType.IsInstanceOfType(args[i]) ? args[i] : Convert.ChangeType(args[i], ps[i].ParameterType, CultureInfo.InvariantCulture);
                return m.Invoke(null, a);
            }
            Debug.Log("phone: the activity has no method " + method);
            return null;
        }
    }
}
