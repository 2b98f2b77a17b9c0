// Stand-in for UnityEngine.Profiling.Profiler: keeps the stack of open samples; nothing is measured.
using System.Collections.Generic;

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        static readonly Stack<string> mSamples = new Stack<string>();

        public static void BeginSample(string name, Object targetObject) { mSamples.Push(name); }

        public static void EndSample()
        {
            if (mSamples.Count == 0) Debug.LogError("Non matching Profiler.EndSample (BeginSample and EndSample count must match)");
            else mSamples.Pop();
        }
    }
}
