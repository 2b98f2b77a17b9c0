/*
 * Moves one broadcast line through a loop of waypoints forever. The line is hidden on the jump
 * back to the first point and shows a new random message each lap.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BroadcastItem : MonoBehaviour
{
    static string mValue = "10.00";
    public Text Dir;
    private List<Vector3> Waypoints;
    int WayNoteIndex;

    public void Init(List<Vector3> mWaypoints, float moveTime, float oneNoteStopTime,float delayTime)
    {
        Waypoints = new List<Vector3>(mWaypoints.Count);
        Waypoints.Copy(mWaypoints);
        transform.localPosition = mWaypoints[0];
        StartCoroutine(IE_Run(moveTime, oneNoteStopTime, delayTime));
    }

    IEnumerator IE_Run(float moveTime, float oneNoteStopTime, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        // Each step takes moveTime for the tween plus oneNoteStopTime of resting, so one object is
        // cached and reused.
        WaitForSeconds delay = new WaitForSeconds(moveTime + oneNoteStopTime);
        Dir.text = GetDir();
        while (true)
        {
            WayNoteIndex++;
            // After the last waypoint the index wraps to 0. The item is hidden and its text
            // replaced while it travels back to the start.
            if (WayNoteIndex == Waypoints.Count)
            {
                WayNoteIndex = 0;
                Dir.text = GetDir();
                this.transform.HideCanvasGroup();
            }else
            {
                this.transform.ShowCanvasGroup();
            }
            
            // The tween lasts moveTime, so the item rests for the remaining oneNoteStopTime before
            // the next step.
            transform.DOLocalMove(Waypoints[WayNoteIndex], moveTime).SetEase(Ease.Linear);
            yield return delay;
        }
    }
    public virtual string GetDir()
    {
        return string.Format("{0} 获得 {1} 元", RandomName.GetRandomID(8, true, 4), mValue);
    }

    
   

}
