/*
 * Logs the object's name when a camera stops or starts rendering it.
 */
using UnityEngine;

public class CheckViewOnCamera : MonoBehaviour
{
    public void OnBecameInvisible()
    {
        IDebug.Log("没在摄像机视野内:"+this.name);
    }

    public void OnBecameVisible()
    {
        IDebug.Log("在摄像机视野内"+ this.name);
    }
}
