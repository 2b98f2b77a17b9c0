/*
 * Singleton panel stack for the windows in its Type enum. The constructor finds the scene object
 * named "Canvas" and loads the panel path JSON from Resources. Every push and pop goes through the
 * UIStackMgr that ModuleUIMgr caches under UIFrameName.
 */
using UnityEngine;

public class UIStackOnRedSchdule : Singlton<UIStackOnRedSchdule>,IUIStackConfig<UIStackOnRedSchdule.Type>
{

    public UIStackOnRedSchdule()
    {
        Init();
    }

    public enum Type{
        main,
        rule,
        Windows_1,
        Windows_1_2,
        Windows_2
    }

    public Transform Canvas{get;set;}

    public string PathJson { get; set; }
    public string UIFrameName { get; set; }

    public void Init()
    {
        Canvas = GameObject.Find("Canvas").transform;
        // This is the same frame name UIStackOnShareSchdule uses, but ModuleUIMgr<T> keeps a
        // separate static dictionary for each enum type, so the two stacks stay distinct.
        UIFrameName = "UIStackOnShareSchdule";
        PathJson = Resources.Load<TextAsset>("PanelPath/UIStackOnRedSchdulePanelPath").text;
    }

    public void Pop(System.Action<bool> isFristPanel = null)
    {
        ModuleUIMgr<Type>.UIMgr(UIFrameName,Canvas,PathJson).Pop();
    }

    public void PushPanel(Type t, bool isShowLastPanel = false, System.Action<bool> isFristPanel = null)
    {
        ModuleUIMgr<Type>.UIMgr(UIFrameName,Canvas,PathJson).Push(t,isShowLastPanel,isFristPanel);
    }

    /// <summary>
    /// Returns the pushed panel's transform, which SchduleWD_1_2 and SchduleWD_2 use to get their
    /// component and configure it.
    /// </summary>
    public Transform PushPanelAndGetThis(Type t, bool isShowLastPanel = false, System.Action<bool> isFristPanel = null)
    {
        return ModuleUIMgr<Type>.UIMgr(UIFrameName,Canvas,PathJson).Push_R(t,isShowLastPanel,isFristPanel);
    }
}
