using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 气泡红包
/// </summary>
public class AirBubbleControl : Singlton<AirBubbleControl>
{
    private List<GameObject> mShowing = new List<GameObject>();

    public bool IsHaveRedShowing { get { return mShowing.Count > 0; } }

    public void Init()
    {
    }

    public void ShowAirBubble(int number, Transform parent)
    {
    }

    public void RecycleAllAirbubble()
    {
        foreach (var item in mShowing)
        {
            if (item != null) Object.Destroy(item);
        }
        mShowing.Clear();
    }
}
