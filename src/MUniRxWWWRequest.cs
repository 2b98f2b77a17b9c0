/*
 * Runs HTTP GET requests as coroutines on one persistent host object and reports each result
 * through a callback. AutoInit must run before Instance is used: it creates the host, and Awake,
 * which runs during AddComponent, stores it in Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Networking;
using UniRx;

public class MUniRxWWWRequest : MonoBehaviour
{
    public static MUniRxWWWRequest Instance;
    private static bool mIsInited = false;

    public static void AutoInit()
    {
        // The static flag stops a second call from building another host object.
        if (!mIsInited)
        {
            mIsInited = true;
            GameObject Obj = new GameObject("UnRixWWW");
            DontDestroyOnLoad(Obj);
            Obj.AddComponent<MUniRxWWWRequest>();
        }
    }


    Dictionary<string, string> mDic = new Dictionary<string, string>();
    private void Awake()
    {
        Instance = this;
    }
    public void GetWWW(string url, Action<string, bool> callback)
    {
        mDic.AddData(url, null);
        StartCoroutine(IE_GetWWW(url, callback));
    }

    IEnumerator IE_GetWWW(string url, Action<string, bool> callback)
    {
        UnityWebRequest request = UnityWebRequest.Get(url);
        yield return request.SendWebRequest();
        // On a network or HTTP error the callback gets the error text and false; otherwise it gets
        // the response body and true.
        if (request.isNetworkError || request.isHttpError)
        {
            IDebug.Log(request.error);
            callback(request.error, false);
        }
        else
        {
            IDebug.Log(request.downloadHandler.text);
            callback(request.downloadHandler.text, true);
        }
        // The request is disposed only after the callback returns.
        request.Dispose();
        yield return null;
    }
}
