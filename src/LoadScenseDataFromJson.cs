/*
 * Rebuilds a scene from map JSON by spawning one prefab copy per timer tick under a new
 * JsonCreatScense root. Each tick places the item at index mHadCreat from MapModuleData, raises
 * ShowAirCorridorPath to the highest PathPointIndex seen, and advances the counter. A subscription
 * on that counter disposes the timer once every item exists.
 */
using Newtonsoft.Json;
using UniRx;
using System;
using UnityEngine;

public class LoadScenseDataFromJson
{
    public static ReactiveProperty<int> ShowAirCorridorPath = new ReactiveProperty<int>(0);
    static ReactiveProperty<int> mHadCreat = new ReactiveProperty<int>(0);

    static void CreatScense(GameObject prefab, string data, float timedis)
    {
        if (prefab == null || data == null)
        {
            return;
        }
        GameObject preParent = new GameObject("JsonCreatScense");
        preParent.transform.position = Vector3.zero;
        Transform mPre = preParent.transform;

        EditorControl.MapData mmapdata = JsonConvert.DeserializeObject<EditorControl.MapData>(data);
        mHadCreat.Value = 0;
        var loopCreat = Observable.Interval(TimeSpan.FromSeconds(timedis)).Subscribe(_ =>
        {

            // MapModuleData keys must run from 0 to Count - 1, since items are fetched by the
            // counter value.
            if (mHadCreat.Value == mmapdata.MapModuleData.Count)
            {
                return;
            }

            GameObject item = GameObject.Instantiate(prefab, mPre, false);
            var itemInfo = mmapdata.MapModuleData[mHadCreat.Value];
            item.transform.position = UnitTrans.ToPosition(itemInfo.MPosition);
            item.transform.rotation = UnitTrans.ToQuaternion(itemInfo.MQuaternion);

            if (ShowAirCorridorPath.Value < itemInfo.PathPointIndex)
            {
                ShowAirCorridorPath.Value = itemInfo.PathPointIndex;
            }


            mHadCreat.Value++;
        });

        // ReactiveProperty sends its current value on subscribe, so an empty map stops the timer
        // at once.
        mHadCreat.Subscribe((value) =>
        {
            if (value == mmapdata.MapModuleData.Count)
            {
                loopCreat.Dispose();
            }
        });

    }


}
