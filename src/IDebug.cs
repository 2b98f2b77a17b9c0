/*
 * Wraps Unity logging behind two switches. Print logs only in the Windows editor, while Log,
 * LogWarning and LogError log only when IsOpenLog is set, which starts false.
 */
using UnityEngine;

public static class IDebug
{
    public static bool IsOpenLog = false;
    public static void Print(this string log)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            Debug.Log(log);
        }
    }
    public static void Log(object log)
    {
        if (IsOpenLog)
        {
            Debug.Log(log);
        }
    }
    public static void LogWarning(object log)
    {
        if (IsOpenLog)
        {
            Debug.LogWarning(log);
        }
    }
    public static void LogError(object log)
    {
        if (IsOpenLog)
        {
            Debug.LogError (log);
        }
    }
}
