/*
 * Base behaviour for UI panels with lifecycle hooks OnEnter, OnPause, OnSume, OnExit and
 * OnQuickExit. Awake finds Main, makes sure a CanvasGroup exists and then lets the subclass set up
 * through MAwake. Visibility is kept in two places that move together: Main's scale is one when
 * shown and zero when hidden, and the CanvasGroup is switched through ShowPanel and HidePanel. The
 * pending close timer is state shared between OnExit and ShowPanel, and ShowPanel cancels it.
 */
using DG.Tweening;
using System;
using UniRx;
using UnityEngine;

public class BasePanel : MonoBehaviour
{
    /// <summary>
    /// Payload handed to OnEnter(object); only that overload sets it, so the parameterless overload
    /// leaves the previous value in place.
    /// </summary>
    protected object mData;
    public static Vector3 ShowScale = new Vector3(1.1f, 1.1f, 1.1f);
    public static float EnterTime = 0.2f;
    public static float EnterResTime = 0.1f;
    private float mEnterAniTime = 0.3f;
    private float mExitAniTime = 0.1f;
    private IDisposable mExitTimer;
    protected CanvasGroup canvasGroup;
    [Tooltip("如果勾选,该面板不会被退出")]
    [Header("是否为基础面板")]
    public bool IsBasePanel;
    [Header("基础面板是否被隐藏")]
    public bool BasePanelIsBeHide;
    [Header("Main")]
    public Transform Main;

    #region 虚方法
    public void Awake()
    {
        // Main may be assigned in the Inspector; otherwise a direct child named Main is looked up,
        // and the later hooks expect it to exist.
        if (Main == null)
        {
            Main = transform.Find("Main");
        }

        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }

        // Runs after Main and canvasGroup are set, so overrides can rely on both.
        MAwake();

        // Expects a direct child named BGMask; its scale is multiplied by 1.2, so a scale of 1
        // becomes 1.2.
        Transform BGtra = transform.Find("BGMask");
        Vector3 Scale = BGtra.localScale;
        BGtra.localScale = Scale * 1.2f;

    }

    /// <summary>
    /// 这里是子面板的必须重写的方法，进行一些UI赋值，避免死坑
    /// </summary>
    protected virtual void MAwake()
    {
        //默认调用，子面板不需要调用
        transform.HideCanvasGroup();
        Main.localScale = Vector3.zero;
    }
    /// <summary>
    /// 打开面板时执行的方法
    /// </summary>
    public virtual void OnEnter()
    {
        //解决问题:当`打开`面板时,面板需要在最上级
        this.transform.SetAsLastSibling();
        ShowPanel();
        Main.localScale = Vector3.one;
        // The Open state is played only when Main carries an Animator; without one the panel
        // simply appears at full scale.
        if (Main.GetComponent<Animator>() != null)
        {
            Main.GetComponent<Animator>().Play("Open");
        }

    }
    /// <summary>
    /// 打开面板时执行
    /// </summary>
    public virtual void OnEnter(object data)
    {
        ShowPanel();
        mData = data;
        Main.localScale = Vector3.one;
        if (Main.GetComponent<Animator>() != null)
        {
            Main.GetComponent<Animator>().Play("Open");
            IDebug.Log(transform.name);
        }
    }
    /// <summary>
    ///延迟退出面板后执行
    /// </summary>
    public virtual void OnExit()
    {
        // Input is blocked at once, so the panel can't be clicked during the 0.25 second Close
        // animation that runs before Main is shrunk and hidden.
        canvasGroup.interactable = false;
        if (Main.GetComponent<Animator>() != null)
        {
            Main.GetComponent<Animator>().Play("Close");
            mExitTimer = Observable.Timer(TimeSpan.FromSeconds(0.25)).Subscribe(_ =>
            {
                Main.localScale = Vector3.zero;
                HidePanel();
            });
        }
        else
        {
            Main.localScale = Vector3.zero;
            HidePanel();
        }
    }
    /// <summary>
    /// 快速退出面板后执行
    /// </summary>
    public virtual void OnQuickExit()
    {
        // Skips any Close animation and hides at once.
        Main.localScale = Vector3.zero;
        HidePanel();
    }
    /// <summary>
    /// 暂停面板(压入面板)时执行的方法
    /// </summary>
    public virtual void OnPause()
    {
        IDebug.Log(transform.name);
        Main.localScale = Vector3.zero;
        HidePanel();
    }
    /// <summary>
    /// 压入面板后执行
    /// </summary>
    public virtual void OnPauseCall()
    {

    }
    /// <summary>
    /// 压入面板后退出压入面板恢复时执行
    /// </summary>
    public virtual void OnSume()
    {
        Main.localScale = Vector3.one;
        ShowPanel();
    }
    #endregion
    /// <summary>
    /// 开启面板后执行的方法
    /// </summary>
    protected void ShowPanel()
    {
        // A panel shown again during its close animation keeps showing: the pending hide is cancelled.
        mExitTimer?.Dispose();
        transform.ShowCanvasGroup();
    }

    protected void HidePanel()
    {
        // Hides unless this is a base panel that is not flagged to be hidden: IsBasePanel true
        // with BasePanelIsBeHide false leaves the CanvasGroup shown, and only Main's scale drops
        // to zero.
        if (IsBasePanel == false || BasePanelIsBeHide == true)
        {
            transform.HideCanvasGroup();
        }
    }

    protected virtual void Destroy()
    {

    }

    /// <summary>
    /// Unity's OnDestroy forwards to the virtual Destroy, so subclasses clean up by overriding it.
    /// </summary>
    private void OnDestroy()
    {
        Destroy();
    }
}
