using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using EasyExcelGenerated;

public static class EnumExtension
{
    public static int GetEnumLength(Type e)
    {
        return Enum.GetNames(e).Length;
    }
}

public static class IDebug
{
    /// <summary>
    /// Off by default, so Log, LogWarning and LogError drop every message until this is set to
    /// true.
    /// </summary>
    public static bool IsOpenLog = false;
    /// <summary>
    /// Prints only in the Windows editor, whatever IsOpenLog is set to.
    /// </summary>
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

public static class MathfExtension
{
    /// <summary>
    /// 取Max值
    /// </summary>
    public static string Max(this string s1, string s2)
    {
        // Compares the parsed integers but returns the original string. On a tie s2 is returned.
        if (TryParseExtension.TryParseInt(s1) <= TryParseExtension.TryParseInt(s2)) return s2;
        else return s1;
    }
    /// <summary>
    ///  取Min值
    /// </summary>
    public static string Min(this string s1, string s2)
    {
        // On a tie s2 is returned, as in Max.
        if (TryParseExtension.TryParseInt(s1) >= TryParseExtension.TryParseInt(s2)) return s2;
        return s1;
    }
    public static double Value_F1(this double value)
    {
        // Rounds to one decimal by formatting and parsing again, e.g. 2.46 becomes "2.5" and then
        // 2.5.
        return TryParseExtension.TryParseDouble(string.Format("{0:F1}", value));
    }
}

public static class TransfromExtension
{
    public static void DestroyTrans(this Transform mtrans)
    {
        MonoBehaviour.Destroy(mtrans.gameObject);
    }
    public static void DestroyTrans(this Transform mtrans,float time)
    {
        MonoBehaviour.Destroy(mtrans.gameObject,time);
    }
    public static Transform Clone(this Transform mtrans)
    {
        if (mtrans == null)
        {
            // This message appears only when IsOpenLog is on; callers must handle the null return.
            IDebug.LogError("The Clone object is empty");
            return null;
        }
        // The clone gets the same parent with worldPositionStays false, so it keeps the source's
        // local layout.
        return MonoBehaviour.Instantiate(mtrans, mtrans.parent, false).transform;
    }
}

public static class ButtonExtension
{
    // 添加点击事件，并且加上音乐效果
    public static void ButtonAddListener(this UnityEngine.UI.Button mBtn, UnityEngine.Events.UnityAction mUnityAction)
    {
        if (mBtn == null) return;
        // The click sound is chained after the caller's action. The combined delegate is what gets
        // registered, so RemoveListener with only the original action will not match it.
        mUnityAction += delegate { AudioController.Play("Click"); };
        mBtn.onClick.AddListener(mUnityAction);
    }
}

public static class EventTriggerExtension
{
    /// <summary>
    /// 添加EventTrigger监听
    /// </summary>
    /// <param name="action">监听方法</param>
    public static void AddTriggersListener(this GameObject obj, UnityEngine.EventSystems.EventTriggerType eventID, UnityEngine.Events.UnityAction<BaseEventData> action)
    {
        UnityEngine.EventSystems.EventTrigger trigger = obj.GetComponent<UnityEngine.EventSystems.EventTrigger>();
        if (trigger == null)
            trigger = obj.AddComponent<UnityEngine.EventSystems.EventTrigger>();
        // The list is replaced only when it is empty, so entries already on the trigger are kept.
        if (trigger.triggers.Count == 0)
            trigger.triggers = new List<UnityEngine.EventSystems.EventTrigger.Entry>();
        UnityEngine.Events.UnityAction<BaseEventData> callfun = new UnityEngine.Events.UnityAction<BaseEventData>(action);
        UnityEngine.EventSystems.EventTrigger.Entry en = new UnityEngine.EventSystems.EventTrigger.Entry();
        en.eventID = eventID;
        en.callback.AddListener(callfun);
        trigger.triggers.Add(en);
    }
    /// <summary>
    /// 移除所以EventTrigger监听
    /// </summary>
    public static void RemoveTriggerListen(this GameObject obj)
    {
        UnityEngine.EventSystems.EventTrigger trigger = obj.GetComponent<UnityEngine.EventSystems.EventTrigger>();
        if (trigger == null)
            return;
        // Destroys the whole EventTrigger, removing every entry, including ones added elsewhere.
        // Destroy is deferred to the end of the frame.
        MonoBehaviour.Destroy(trigger);
    }
}
