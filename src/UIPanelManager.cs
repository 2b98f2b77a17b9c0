/*
 * Keeps one shared stack of UI panel types; the top entry is the active panel. Panels are created
 * on demand from prefabs under Resources, placed under mUIFrameCanvas and cached by type.
 * mUIFrameCanvas must be set before the first panel is requested. A push pauses or restarts the
 * current top, enters the new panel, draws it above its siblings and then removes duplicate stack
 * entries. A pop exits the top and resumes the panel below it, except that MainPanel is never
 * popped.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPanelManager {
    /// <summary>
    /// Created on the first read of Instance through the private constructor, then reused.
    /// </summary>
    static UIPanelManager mInstance;

    public static UIPanelManager Instance {
        get {
            if (mInstance == null) {
                mInstance = new UIPanelManager();
            }
            return mInstance;
        }
        
    }
    /// <summary>
    /// Panel types with the most recently shown on top. StackCheck runs after each push and pop, so
    /// each type appears at most once.
    /// </summary>
    public Stack<PanelType> mPanelTypeStack { get; private set; } = new Stack<PanelType>();
    /// <summary>
    /// Scratch list reused by StackCheck so it does not allocate on every call.
    /// </summary>
    List<PanelType> mList = new List<PanelType>(10);

    /// <summary>
    /// 面板UI路径默认存储位置
    /// </summary>
    public Dictionary<PanelType, string> mDic_panelPath;
    /// <summary>
    /// Instantiated panels by type, filled lazily by GetPanel. DestroyPanel removes an entry so the
    /// next request loads a new instance.
    /// </summary>
    Dictionary<PanelType, BasePanel> mDic_panel;
    private UIPanelManager() {
    }
    public void Init() {
        // Reading the property builds the path table now rather than on the first panel request.
        _ = mGetDic_PanelPath;
    }
    /// <summary>
    /// Get UI all panel Root Transform
    /// </summary>
    public Transform mUIFrameCanvas { get; set; }
    /// <summary>
    /// UI Frame mode Main/UI caneral
    /// </summary>
    public UnityEngine.Camera uiCamera { get => this.mUIFrameCanvas.GetComponent<UnityEngine.Canvas>().worldCamera; set => _ = value; }
    /// <summary>
    /// Built once on first read. A type missing from this table makes GetPanel log an error and
    /// return null.
    /// </summary>
    private Dictionary<PanelType, string> mGetDic_PanelPath {
        get {
            if (mDic_panelPath==null) {
                mDic_panelPath = new Dictionary<PanelType, string>();
                mDic_panelPath.Add(PanelType.MainPanel, "UIPanel/MainPanel");
                mDic_panelPath.Add(PanelType.SignPanel, "UIPanel/SignPanel");
                mDic_panelPath.Add(PanelType.BuildToolPanel, "UIPanel/BuildToolPanel");
                mDic_panelPath.Add(PanelType.MapPanel, "UIPanel/MapPanel");
                mDic_panelPath.Add(PanelType.LoadScensePanel, "UIPanel/LoadScensePanel");
                mDic_panelPath.Add(PanelType.ScensePreviewPanel, "UIPanel/ScensePreviewPanel");
                mDic_panelPath.Add(PanelType.OrnamentPanel, "UIPanel/OrnamentPanel");
                mDic_panelPath.Add(PanelType.LottryPanel, "UIPanel/LottryPanel");
                mDic_panelPath.Add(PanelType.SurprisePanel, "UIPanel/SurprisePanel");
                mDic_panelPath.Add(PanelType.ExitGamePanel, "UIPanel/ExitPanel");
                mDic_panelPath.Add(PanelType.WithdrawPanel, "UIPanel/WithdrawPanel");
                mDic_panelPath.Add(PanelType.SettingPanel, "UIPanel/SettingPanel");
                mDic_panelPath.Add(PanelType.RedPanel, "UIPanel/RedPanel");
                mDic_panelPath.Add(PanelType.PublickDirPanel, "UIPanel/PublickDirPanel");
                mDic_panelPath.Add(PanelType.AwardPanel, "UIPanel/AwardPanel");
                mDic_panelPath.Add(PanelType.WinPanel, "UIPanel/WinPanel");
                mDic_panelPath.Add(PanelType.LevelUpPanel, "UIPanel/LevelUpPanel");
                mDic_panelPath.Add(PanelType.EnterDayRewardPanel, "UIPanel/EnterDayRewardPanel");
                mDic_panelPath.Add(PanelType.GuidePanel, "UIPanel/GuidePanel");
                mDic_panelPath.Add(PanelType.GameQA, "UIPanel/GameQA");
                mDic_panelPath.Add(PanelType.TemporaryPanel, "UIPanel/TemporaryPanel");
                mDic_panelPath.Add(PanelType.GameShareRed, "UIPanel/GameShareRed");
                mDic_panelPath.Add(PanelType.BuildPreviewPanel, "UIPanel/BuildPreviewPanel");
                mDic_panelPath.Add(PanelType.WithdrawSuccessPanel, "UIPanel/WithdrawSuccessPanel");
                mDic_panelPath.Add(PanelType.WithdrawSignPanel, "UIPanel/WithdrawSignPanel");
                mDic_panelPath.Add(PanelType.OnLineGetRmbPanel, "UIPanel/OnLineGetRmbPanel");
                mDic_panelPath.Add(PanelType.CunqianguanPanel, "UIPanel/CunqianguanPanel");
                mDic_panelPath.Add(PanelType.GameWithdrawLogPanel, "UIPanel/GameWithdrawLogPanel");
            }
            return mDic_panelPath;
        }
    }
    /// <summary>
    /// Push a panel on top of the panel stack
    /// </summary>
    /// <param name="type">push UI TYPE</param>
    public void PushPanel(PanelType type) {
        // Pushing the type that is already on top restarts that panel (quick exit, then the one
        // OnEnter below) instead of pausing it. StackCheck then removes the duplicate stack entry.
        if (mPanelTypeStack.Count > 0) {
            var topType = mPanelTypeStack.Peek();
            var topPanel = this.GetPanel(topType);
            if (type == topType) {
                topPanel.OnQuickExit();
            } else {
                topPanel.OnPause();
            }
        }
        var panel = GetPanel(type);
        mPanelTypeStack.Push(type);
        // Later siblings draw over earlier ones under the same canvas, so this puts the panel in
        // front.
        panel.transform.SetAsLastSibling();
        IDebug.Log("UIPanelMgr_PushPanel:" + type);
        panel.OnEnter();
        // Example, with the stack shown top first: [A,B,C] plus a push of B becomes [B,A,B,C],
        // which StackCheck reduces to [B,A,C].
        StackCheck();
    }
    /// <summary>
    /// Works like PushPanel(type), but the panel's OnEnter receives data.
    /// </summary>
    public void PushPanel(PanelType type,object data) {
        if (mPanelTypeStack.Count > 0) {

            var topType = mPanelTypeStack.Peek();
            var topPanel = this.GetPanel(topType);
            if (type == topType) {
                topPanel.OnQuickExit();
            } else {
                topPanel.OnPause();
            }
        }
        var panel = GetPanel(type);
        mPanelTypeStack.Push(type);
        panel.transform.SetAsLastSibling();
        IDebug.Log("UIPanelMgr_PushPanel:" + type);
        panel.OnEnter(data);
        StackCheck();
    }
    //Push指定隐藏top
    //特殊面板 可以隐藏top
    //特殊面板 也可以指定同面板置顶
    public void PushPanel(PanelType type,bool isHidePeek,object data) {
        if (mPanelTypeStack.Count > 0) {
            var topType = mPanelTypeStack.Peek();
            var topPanel = this.GetPanel(topType);
            if (type == topType) {
                topPanel.OnQuickExit();
            } else if (isHidePeek) {
                topPanel.OnPause();
            }
        }
        var panel = GetPanel(type);
        mPanelTypeStack.Push(type);
        panel.transform.SetAsLastSibling();
        IDebug.Log("UIPanelMgr_PushPanel:" + type);
        panel.OnEnter(data);
        StackCheck();
    }
    /// <summary>
    /// PushPanel(type, isHidePeek, data) without the data. PopPanel uses it with false to open the
    /// exit panel over MainPanel without pausing MainPanel.
    /// </summary>
    public void PushPanel(PanelType type, bool isHidePeek) {
        if (mPanelTypeStack.Count > 0) {
            var topType = mPanelTypeStack.Peek();
            var topPanel = this.GetPanel(topType);
            if (type == topType) {
                topPanel.OnQuickExit();
            } else if (isHidePeek) {
                topPanel.OnPause();
            }
        }
        var panel = GetPanel(type);
        mPanelTypeStack.Push(type);
        panel.transform.SetAsLastSibling();
        IDebug.Log("UIPanelMgr_PushPanel:" + type);
        panel.OnEnter();
        StackCheck();
    }
    public void PopPanel() {
        if (mPanelTypeStack.Count > 0) {
            var type = mPanelTypeStack.Peek();
            // MainPanel is never removed this way: popping it opens ExitGamePanel on top instead.
            if(type==PanelType.MainPanel) {
                PushPanel(PanelType.ExitGamePanel,false);
                return;
            }
            var panel = GetPanel(type);
            mPanelTypeStack.Pop();
            panel.OnExit();
            IDebug.Log("UIPanelMgr_Pop:" + type);
            if (mPanelTypeStack.Count > 0) {
                var topType = mPanelTypeStack.Peek();
                var topPanel = this.GetPanel(topType);
                // The panel now on top is resumed, which undoes the OnPause from when it was
                // covered.
                topPanel.OnSume();
                UnityEngine.Debug.Log("UIPanelMgr_OnSume:" + topType);
            }
        }
        StackCheck();
    }
    public  bool IsContainPanel(PanelType mtype) {
        return this.mPanelTypeStack.Contains(mtype);
    }
    /// <summary>
    /// Quick-exits every stacked panel except mType, then leaves mType as the only stack entry.
    /// mType is created if it was not stacked or cached. isShow chooses whether that panel is
    /// resumed or paused.
    /// </summary>
    public void OnlyShowPanel(PanelType mType,bool isShow) {
        foreach (var item in mPanelTypeStack) {
            var panel = GetPanel(item);
            if (item != mType) {
                panel.OnQuickExit();
            }
        }
        mPanelTypeStack.Clear();
        mPanelTypeStack.Push(mType);
        var mshowPanel = GetPanel(mType);
        if (isShow)
            mshowPanel.OnSume();
        else
            mshowPanel.OnPause();
    }
    /// <summary>
    /// Keeps the first, topmost occurrence of each type and rebuilds the stack in the same order.
    /// For example, top-first [A,B,A] becomes [A,B]. The list is pushed back from its end so that
    /// the original top is on top again.
    /// </summary>
    private void StackCheck() {
        mList.Clear();
        foreach (var item in mPanelTypeStack) {
            if (!this.mList.Contains(item))
                this.mList.Add(item);
            else
                UnityEngine.Debug.Log("UIPanelMgr_存在重复面板:" + item);
        }
        mPanelTypeStack.Clear();
        for (int i = this.mList.Count - 1; i >= 0; i--) {
            mPanelTypeStack.Push(mList[i]);
        }
    }
    public void CleanAllPanel() {
    }
    /// <summary>
    /// 获得栈顶面板 没有：返回空
    /// </summary>
    /// <returns></returns>
    public BasePanel GetPeekPanel() {
        // Returns null on an empty stack, so callers must check before use.
        if (mPanelTypeStack.Count == 0) {
            return null;
        }
        var type = mPanelTypeStack.Peek();
        return this.GetPanel(type);
    }
    //获取面板- 先从panel中取得 - 取不到-创建面板添加,返回
    public BasePanel GetBasePanel(PanelType type) {
        return GetPanel(type);
    }
    /// <summary>
    /// Returns the cached panel or loads, instantiates and caches it. This happens regardless of
    /// whether the type is on the stack.
    /// </summary>
    public BasePanel GetPanel(PanelType type) {
        if (mDic_panel == null)
            this.mDic_panel = new Dictionary<PanelType, BasePanel>();
        var panel = this.mDic_panel.TryGet(type);
        if (panel == null) {
            var mobjPath = mGetDic_PanelPath.TryGet(type);
            if (string.IsNullOrEmpty(mobjPath)) {
                IDebug.LogError(string.Format("没有该面板{0}路径", type));
                return null;
            }

            var mobj = UnityEngine.GameObject.Instantiate(UnityEngine.Resources.Load<UnityEngine.GameObject>(mobjPath));
            // With worldPositionStays false the prefab keeps its local layout values under the
            // canvas instead of its world placement.
            mobj.transform.SetParent(this.mUIFrameCanvas, false);
            if (!mDic_panel.ContainsKey(type))
                this.mDic_panel.Add(type, mobj.GetComponent<BasePanel>());
            // This is the same component that was just cached, so later calls get this instance.
            return mobj.GetComponent<BasePanel>();
        } else
            return panel;
    }
    /// <summary>
    /// The stack is left unchanged, so this type may still be stacked while a later GetPanel loads
    /// a fresh instance for it.
    /// </summary>
    public void DestroyPanel(PanelType type) {
        var mobj = mDic_panel.TryGet(type);
        this.mDic_panel.Remove(type);
        IDebug.Log("UIPanelMgr_UI框架_销毁面板:" + type);
        UnityEngine.Object.Destroy(mobj.gameObject);
    }
}
