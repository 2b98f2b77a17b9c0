/*
 * Generic panel stack keyed by an enum type T. The constructor maps each enum name in a JSON list
 * to a Resources path. Push shows a panel on top of the stack, loading and caching its prefab
 * under the canvas on first use. Pop exits the top panel and resumes the one below. Each push
 * registers one Pop callback with UIStackExit and each pop removes one, so pushes and pops must
 * stay paired. Push_R does the same steps as Push and also returns the shown panel's transform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class UIStackMgr<T>  {

    Transform mCanvas;
    /// <summary>
    /// Set to this in the constructor; the callbacks registered with UIStackExit call Pop through
    /// it.
    /// </summary>
    UIStackMgr<T> mInstance;

    /// <summary>
    /// Cache of instantiated panels. GetPanel fills it and Push reuses its entries, so each T is
    /// loaded once and then shown again.
    /// </summary>
    public Dictionary<T, UIStackBasePanel> mDic_Stack = new Dictionary<T, UIStackBasePanel>();
    public Dictionary<T, string> mDic_panelPath = new Dictionary<T, string>();

    /// <summary>
    /// The top entry is the visible panel; the entries below it have been paused.
    /// </summary>
    Stack<UIStackBasePanel> mStack = new Stack<UIStackBasePanel>();

    /// <summary>
    /// UI管理器初始化
    /// </summary>
    /// <param name="canvas">界面父节点</param>
    /// <param name="pathJson">UI预制体路径(json)</param>
    public UIStackMgr(Transform canvas ,string pathJson)
    {
        mInstance = this;
        IDebug.Log("UIStackMgr:\n"+pathJson);
        //生成UI...
        mCanvas = canvas;
        // Expects a JSON array of Type/Path objects. Each Type must be an enum name of T or
        // Enum.Parse throws, and a repeated Type makes Add throw.
        var entries = JsonMapper.ToObject<List<JsonAttribute>>(pathJson);
        foreach (var item in entries)
        {
            var t = (T)System.Enum.Parse(typeof(T), item.Type);
            mDic_panelPath.Add(t, item.Path);
        }

        foreach (var item in mDic_panelPath)
        {
            IDebug.Log(item.Key + ":" + item.Value);
        }
    }

    /// <summary>
    /// 入栈
    /// 如果UI的字典里面含有此UI界面，直接展示出来；
    /// 如果字典中不存在，则按路径加载；
    /// </summary>
    /// <param name="t">UI类型</param>
    public void Push(T t, bool isShowLastPanel = false, Action<bool> isFristPanel = null)
    {
        // The callback reports whether the stack was empty before this push, that is, whether t
        // becomes the first panel.
        if (isFristPanel != null)
        {
            if (mStack.Count == 0)
                isFristPanel(true);
            else
                isFristPanel(false);
        }

        //如果堆栈为空，
        if (mStack.Count == 0)
        {
            // GetPanel returns null when t has no path, and Enter would then throw.
            var firstPanel = GetPanel(t);
            mStack.Push(firstPanel);
            firstPanel.Enter();
            // Moving the panel to the last sibling draws it above the other panels under the
            // canvas.
            firstPanel.transform.SetAsLastSibling();

            //加入点击事件
            UIStackExit.AddDicPop(() => {
                mInstance.Pop();
            });
            return;
        }

        //如果已经存在界面 关闭
        mStack.Peek().Pause(isShowLastPanel);
        UIStackBasePanel cachedPanel = null;

        mDic_Stack.TryGetValue(t, out cachedPanel);
        if (cachedPanel != null)
        {
            mStack.Push(cachedPanel);
            cachedPanel.Enter();
            cachedPanel.transform.SetAsLastSibling();

            //加入点击事件
            UIStackExit.AddDicPop(() => {
                mInstance.Pop();
            });
            return;
        }

        var newPanel = GetPanel(t);
        mStack.Push(newPanel);
        newPanel.Enter();
        newPanel.transform.SetAsLastSibling();

        //加入点击事件
        UIStackExit.AddDicPop(() => {
            mInstance.Pop();
        });
    }

    /// <summary>
    /// Same steps as Push, but returns the transform of the panel that was shown.
    /// </summary>
    public Transform Push_R(T t, bool isShowLastPanel = false, Action<bool> isFristPanel = null)
    {
        if (isFristPanel != null)
        {
            if (mStack.Count == 0)
                isFristPanel(true);
            else
                isFristPanel(false);
        }

        //如果堆栈为空，
        if (mStack.Count == 0)
        {
            var firstPanel = GetPanel(t);
            mStack.Push(firstPanel);
            firstPanel.Enter();
            firstPanel.transform.SetAsLastSibling();

            //加入点击事件
            UIStackExit.AddDicPop(() => {
                mInstance.Pop();
            });

            return firstPanel.transform;
        }

        //如果已经存在界面 关闭
        mStack.Peek().Pause(isShowLastPanel);
        UIStackBasePanel cachedPanel = null;
        mDic_Stack.TryGetValue(t, out cachedPanel);
        if (cachedPanel != null)
        {
            mStack.Push(cachedPanel);
            cachedPanel.Enter();
            cachedPanel.transform.SetAsLastSibling();

            //加入点击事件
            UIStackExit.AddDicPop(() => {
                mInstance.Pop();
            });
            return cachedPanel.transform;
        }

        var newPanel = GetPanel(t);
        mStack.Push(newPanel);
        newPanel.Enter();
        newPanel.transform.SetAsLastSibling();

        //加入点击事件
        UIStackExit.AddDicPop(() => {
            mInstance.Pop();
        });
        return newPanel.transform;
    }
    /// <summary>
    /// 出栈
    /// </summary>
    public void Pop(Action<bool> isFristPanel = null)
    {
        // Popping an empty stack only logs, so the isFristPanel callback is not called.
        if (mStack.Count == 0)
        {
            IDebug.Log("该模块已经全部出栈,请检查逻辑....");
            return;
        }
        // The top panel exits before the one below resumes.
        mStack.Pop().Exit();
        UIStackExit.RemovePop();

        if (mStack.Count > 0)
        {
            mStack.Peek().ReSume();
        }

        // Reports true when this pop left the stack empty.
        if (isFristPanel != null)
            isFristPanel(mStack.Count == 0);
    }


    /// <summary>
    /// 得到panel 从当前缓存取，如果没有则read加载再缓存..
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    UIStackBasePanel GetPanel(T t)
    {
        UIStackBasePanel cached = null;
        mDic_Stack.TryGetValue(t, out cached);
        if (cached != null)
        {
            return cached;
        }

        string path = null;
        mDic_panelPath.TryGetValue(t, out path);
        if (path != null)
        {
            // Resources.Load returns null for an unknown path, and Instantiate then throws.
            var go = MonoBehaviour.Instantiate(Resources.Load<GameObject>(path), mCanvas);
            var panel = go.GetComponent<UIStackBasePanel>();
            // A prefab without a panel component gets a plain UIStackBasePanel, so every cached
            // entry is non-null.
            if (panel == null)
            {
                panel = go.AddComponent<UIStackBasePanel>();
            }
            mDic_Stack.Add(t, panel);
            return panel;
        }
        // No path is mapped for t, so callers receive null.
        IDebug.LogWarning("路径为空,请检查...");
        return null;
    }



    /// <summary>
    /// json解析
    /// type:ID
    /// path:路径
    /// </summary>
    public class JsonAttribute
    {
        public string Type;
        public string Path;
    }
}
