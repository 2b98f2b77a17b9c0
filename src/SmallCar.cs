/*
 * Shows the model skin that matches the current WorkerOnceBricks value and hides all models on
 * Back.
 */
using UnityEngine;

public class SmallCar : MonoBehaviour
{
    public Transform[] Model;
    public void Init()
    {
        string path = "";
        // e.g. WorkerOnceBricks 3 loads BuildScene/buildui2.
        path = "BuildScene/buildui" + (GameDataMgr.Simple.Data.WorkerOnceBricks - 1);
        ChangeSkinTools.ChangeSkin(Model[0], Resources.Load<GameObject>(path).transform);
    }

    public void Back()
    {
        foreach (Transform item in Model)
        {
            item.gameObject.SetActive(false);
        }
    }
}
