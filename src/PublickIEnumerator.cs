/*
 * Lazily created singleton component that runs coroutines for code that cannot start them itself.
 * Unity's null check turns true once the object is destroyed, for example by a scene load, and
 * then Instace builds a new host.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PublickIEnumerator : MonoBehaviour
{
    //单例
    private static PublickIEnumerator mInstance;
    public static PublickIEnumerator Instace
    {
        get
        {
            if (mInstance == null)
            {
                GameObject go = new GameObject("PublickIEnumerator");
                mInstance = go.AddComponent<PublickIEnumerator>();
            }
            return mInstance;
        }
    }
    //开始执行协程
    public void IENumerator_Start(string methodName, string ma = null)
    {
        // Starting by name only finds coroutine methods declared on this component.
        StartCoroutine(methodName);
    }
    public void IENumerator_Starat(System.Collections.IEnumerator ie)
    {
        StartCoroutine(ie);
    }
}
