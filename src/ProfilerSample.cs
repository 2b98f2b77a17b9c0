/*
 * Wraps Unity's Profiler sampling behind the static EnableProfilerSample switch and tags each
 * sample with UIProfilerLogger.GameObject. Each BeginSample needs a matching EndSample, so
 * flipping the switch between them leaves a sample unbalanced.
 */
using UnityEngine;
using UnityEngine.Profiling;
public class ProfilerSample 
{
    public static bool EnableProfilerSample = true;

    public static void BeginSample(string name)
    {
        if (EnableProfilerSample)
            Profiler.BeginSample(name,UIProfilerLogger.GameObject);
    }

    public static void BeginSample(string formatName, params object[] args)
    {
        if (EnableProfilerSample)
            Profiler.BeginSample(string.Format(formatName, args), UIProfilerLogger.GameObject);
    }

    public static bool EnableFormatStringOutput = true;
    public static void EndSample()
    {
        if (EnableProfilerSample)
            Profiler.EndSample();
    }
}
