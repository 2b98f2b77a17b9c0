/*
 * Singleton panel stack with main and rule panels. It is built like UIStackOnRedSchdule but loads
 * its own path JSON, and it forwards push and pop to the UIStackMgr that ModuleUIMgr caches under
 * its frame name.
 */
using UnityEngine;

public class UIStackOnShareSchdule : Singlton<UIStackOnShareSchdule>, IUIStackConfig<UIStackOnShareSchdule.Type>
{
    public enum Type{
        main,rule
    }

    public UIStackOnShareSchdule()
    {
        Init();
    }

    /// <summary>
    /// Set by GameObject.Find at construction; if no active object named "Canvas" exists, Find
    /// returns null and reading .transform throws.
    /// </summary>
    public Transform Canvas{get;set;}

    public string PathJson { get; set; }
    public string UIFrameName { get; set; }

    public void Init()
    {
        Canvas = GameObject.Find("Canvas").transform;
        UIFrameName = "UIStackOnShareSchdule";
        PathJson = Resources.Load<TextAsset>("PanelPath/UIStackOnShareSchdulePanelPath").text;
    }

    public void Pop(System.Action<bool> isFristPanel = null)
    {
        // Each call fetches the cached stack; the canvas and JSON only matter on the first call
        // for this name and enum type.
        ModuleUIMgr<Type>.UIMgr(UIFrameName,Canvas,PathJson).Pop();
    }

    public void PushPanel(Type t, bool isShowLastPanel = false, System.Action<bool> isFristPanel = null)
    {
        ModuleUIMgr<Type>.UIMgr(UIFrameName,Canvas,PathJson).Push(t,isShowLastPanel,isFristPanel);
    }

    public Transform PushPanelAndGetThis(Type t, bool isShowLastPanel = false, System.Action<bool> isFristPanel = null)
    {
        return ModuleUIMgr<Type>.UIMgr(UIFrameName,Canvas,PathJson).Push_R(t,isShowLastPanel,isFristPanel);
    }
}
