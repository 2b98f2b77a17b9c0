using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 窗口1逻辑脚本
/// </summary>
public class SchduleWD_1 : MonoBehaviour
{
    /// <summary>
    /// 关闭按钮
    /// </summary>
    [Tooltip("关闭按钮")]
    public Button CloseBtn;
    /// <summary>
    /// 打开红包
    /// </summary>
    [Tooltip("打开按钮")]
    public Button OpenBtn;

    /// <summary>
    /// 视频提示
    /// </summary>
    [Tooltip("视频提示Icon")]
    public Transform VideoTip;

    [Tooltip("红包类型")]
    public PanelRedType[] MPanelRedTpyes;
    private Action<ClickType> mClickTypeAction;

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="closeDelayShowTime">Close delay show time.</param>
    /// <param name="isVideoOpen">If set to <c>true</c> is video open.</param>
    /// <param name="showType">Show type.</param>
    /// <param name="btnClickType">Button click type.</param>
    public void SetPanelInfo(
        float closeDelayShowTime,
        bool isVideoOpen,
        RedType showType,
        Action<ClickType> btnClickType)
    {
        // Every entry whose type matches is shown and all others are hidden, so several entries
        // may share one type.
        foreach (var item in MPanelRedTpyes)
        {
            if (item.Type == showType)
            {
                item.Obj.ShowCanvasGroup();
            }else
            {
                item.Obj.HideCanvasGroup();
            }
        }
        mClickTypeAction = btnClickType;

        // The close button appears only after closeDelayShowTime seconds.
        CloseBtn.transform.HideCanvasGroup();
        Observable.Timer(TimeSpan.FromSeconds(closeDelayShowTime)).Subscribe( _ =>
        {
            CloseBtn.transform.ShowCanvasGroup();
        });

        if (isVideoOpen)
        {
            VideoTip.ShowCanvasGroup();
        }else
        {
            VideoTip.HideCanvasGroup();
        }
        
    }
    void Start()
    {
        CloseBtn.ButtonAddListener(() =>
        {
            // The buttons do nothing until SetPanelInfo has supplied a handler.
            if (mClickTypeAction != null)
            {
                mClickTypeAction(ClickType.Close);
            }
        });
        OpenBtn.ButtonAddListener(() =>
        {
            if (mClickTypeAction != null)
            {
                mClickTypeAction(ClickType.Open);
            }
        });
    }

    /// <summary>
    /// 外部展示窗口调用接口
    /// </summary>
    /// <param name="closeDelayShowTIme">闭关按钮的延迟渐进时间</param>
    /// <param name="isVideoOpen">是否使用视频</param>
    /// <param name="showType">红包的类型</param>
    /// <param name="btnClickType">按钮点击的回调</param>
    public static void ShowSchduleWD_1(
		float closeDelayShowTIme, 
		bool isVideoOpen, 
		SchduleWD_1.RedType showType,
		Action<SchduleWD_1.ClickType> btnClickType
    )
    {
		 // Pushes window 1 on the red-schedule stack and configures it right away. The handler is
		 // read only at click time, so setting it before Start runs works.
		 GameObject mGameObject =  Singlton<UIStackOnRedSchdule>.Instance.PushPanelAndGetThis(UIStackOnRedSchdule.Type.Windows_1).gameObject;
		mGameObject.GetComponent<SchduleWD_1>().SetPanelInfo(closeDelayShowTIme, isVideoOpen, showType, btnClickType);
    }

    /// <summary>
    /// 记录信息,将信息和Obj统一管理
    /// </summary>
    [Serializable]
    public class PanelRedType
    {
        public Transform Obj;
        public RedType Type;
    }

    /// <summary>
    /// 那一种点击规则
    /// </summary>
    public enum ClickType
    {
        Close = 0,
        Open = 1,
    }

    /// <summary>
    /// 红包的类型
    /// </summary>
    public enum RedType
    {
        /// <summary>
        /// 默认
        /// </summary>
        Default,
        /// <summary>
        /// 通关
        /// </summary>
        PassLevel,
        /// <summary>
        /// 升级
        /// </summary>
        UpLv,
        /// <summary>
        /// 空投
        /// </summary>
        Airdrop
    }
}
