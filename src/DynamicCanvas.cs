/*
 * Makes the most recently awakened instance globally reachable and caches its transform for
 * callers.
 */
using UniRx;
using UnityEngine;

public class DynamicCanvas : MonoBehaviour
{
    public static DynamicCanvas Instance;
    Transform mThisTransfrom;
    void Awake()
    {
        Instance = this;
        mThisTransfrom = this.transform;
    }

    public Transform GetThisTrnas
    {
        get { return mThisTransfrom; }
    }


}
