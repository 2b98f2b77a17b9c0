/*
 * Caches one UIStackMgr<T> per module name in a static dictionary, creating it on first request;
 * each enum type T gets its own dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModuleUIMgr<T>
{
    public static Dictionary<string,UIStackMgr<T>> mDic_moduleName_UIMgr = new Dictionary<string, UIStackMgr<T>>();

    /// <summary>
    /// The canvas and pathJson are used only on creation; later calls with the same name return the
    /// cached manager and ignore them.
    /// </summary>
    public static UIStackMgr<T> UIMgr(string moduleName,Transform mCanvas,string pathJson){
        UIStackMgr<T> mInfo;
        mDic_moduleName_UIMgr.TryGetValue(moduleName,out mInfo);
        if(mInfo == null){
            mInfo = new UIStackMgr<T>(mCanvas,pathJson);
            mDic_moduleName_UIMgr.Add(moduleName,mInfo);
        }
        return mInfo;
    }
}
