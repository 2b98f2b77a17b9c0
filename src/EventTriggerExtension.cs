/*
 * Attaches callbacks to a GameObject through Unity's EventTrigger component, adding the component
 * first if it is missing. Each AddTriggersListener call appends one entry for one event type.
 * RemoveTriggerListen destroys the whole component, which drops every entry at once rather than a
 * single listener.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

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
        // A new list replaces the old one only when the old one is empty, so no registered entries
        // are lost.
        if (trigger.triggers.Count == 0)
            trigger.triggers = new List<UnityEngine.EventSystems.EventTrigger.Entry>();
        // Wraps the given action in a new delegate, which is then registered on a fresh entry.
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
        // Unity's Destroy takes effect at the end of the frame, so GetComponent in the same frame
        // still finds this trigger, and any listener added to it then goes with it.
        MonoBehaviour.Destroy(trigger);
    }
}
