// Stand-in for the Unity engine's player loop: the one simulated-time frame loop that drives behaviours,
// coroutines, the UniRx scheduler, tweens, web requests and delivered Android messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>Simulated length of one frame, in seconds.</summary>
        public const float FrameTime = 1f / 30f;

        static readonly Queue<Action> mPosted = new Queue<Action>();

        /// <summary>Runs each frame after Time has advanced and posted actions ran, before the behaviours' Update (schedulers, tweens).</summary>
        public static event Action Ticking;

        /// <summary>Runs the action at the start of the next frame (web replies, UnitySendMessage).</summary>
        public static void Post(Action action)
        {
            lock (mPosted) mPosted.Enqueue(action);
        }

        /// <summary>Runs as many frames as fit in the given seconds of simulated time.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            Time.Advance(FrameTime);
            Input.NextFrame();
            List<Action> posted;
            lock (mPosted) { posted = new List<Action>(mPosted); mPosted.Clear(); }
            foreach (var action in posted) Guard(action);
            if (Ticking != null) foreach (Action tick in Ticking.GetInvocationList()) Guard(tick);
            RunBehaviours();
        }

        /// <summary>Runs the action; a fault is logged, as Unity does, and the frame goes on.</summary>
        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Start, Update, coroutines and LateUpdate of every live behaviour (written in the object runtime).</summary>
        static partial void RunBehaviours();
    }
}
