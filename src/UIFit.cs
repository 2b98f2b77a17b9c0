/*
 * Pushes chosen UI elements down on tall screens. Start shifts its Inspector list by 45 units, and
 * MUIFit can be called for other lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIFit : MonoBehaviour
{
    [Header("UI适配对象")]
    public UnityEngine.GameObject[] FitObjs;
    static Dictionary<UnityEngine.GameObject, Vector2> mDidc_objdefaultPos = new Dictionary<GameObject, Vector2>();
    private void Start()
    {
        MUIFit(45, FitObjs);
    }
    public static void MUIFit(int moveDis, UnityEngine.GameObject[] Fitobjs)
    {
        var ratio = (UnityEngine.Screen.height / TryParseExtension.IntToFloat(UnityEngine.Screen.width));
        // Only screens at least twice as tall as they are wide are shifted: 2340 by 1080 gives
        // about 2.17 and moves, while 1920 by 1080 gives about 1.78 and leaves positions alone.
        if (ratio >= 2.0f)
        {
            foreach (var item in Fitobjs)
            {
                // The first position seen for each object is cached in a static dictionary, so
                // repeated calls set the same offset instead of adding to it.
                if (!mDidc_objdefaultPos.ContainsKey(item))
                {
                    mDidc_objdefaultPos.Add(item, item.GetComponent<RectTransform>().anchoredPosition);
                }
                Vector2 DefaultPos = mDidc_objdefaultPos[item];
                item.GetComponent<RectTransform>().anchoredPosition = DefaultPos - new Vector2(0, moveDis);
            }
        }
    }
}
