/*
 * Drives the start screen. Awake asks a server whether the start button should be shown. One
 * second after Start, scene loading begins, WexinBtn is bound to the login call, and MainGame's
 * load state decides whether the button is hidden, shown, or clicked in code when the server
 * turned it off. Canvas/Image is hidden once load progress passes 1%.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UniRx;
using UnityEngine.Networking;
using Tool.Utils.Animation;
using LitJson;
//整个游戏的管理类
public class GameRoot : MonoBehaviour
{

    public Button WexinBtn;

    /// <summary>
    /// 是否显示登录按钮
    /// </summary>
    private bool mIsShowStartBtn = true;

    /// <summary>
    /// 服务器获取的是否显示开始游戏按钮数据
    /// </summary>
    [System.Serializable]
    public class IsShowStartBtn
    {
        /// <summary>
        /// These property names match the keys LitJson reads from the response, so renaming them
        /// stops the values from being filled.
        /// </summary>
        public string paramName { get; set; }
        /// <summary>
        /// 1为开 显示 0为关 不显示
        /// </summary>
        public string paramValue { get; set; }
        public string remark { get; set; }
    }


    private void Awake()
    {
        ListenGameQuit.AutoInit();
        RunTimePrefiler.Begin("GameStart");
        // The request starts here, before Start. Its result is read only when the Wexin state
        // arrives, and until it finishes the flag keeps its default true.
        GetServerIsShowStartBtnInfo();
    }

    //确保取得数据后在初始化 然后再开始游戏

    public void Start()
    {
        Application.targetFrameRate = 60;
        // Both subscriptions are tied to this component with AddTo, so they are disposed when it
        // is destroyed.
        Observable.Timer(System.TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
            // 游戏加载场景 资源加载 等
            Singlton<MainGame>.Instance.LoadingScenseInit();
            //绑定微信按键   
            WexinBtn.ButtonAddListener(() =>
            {
                Singlton<MainGame>.Instance.LoginWexin();
            });

            //添加动画 渲染
            WexinBtn.transform.TransHuxiAni(1f, 0.2f);
            // 监听流程 进度条结束 显示微信登录
            Singlton<MainGame>.Instance.mLoadScenseShowType.Subscribe(value =>
            {
                switch (value)
                {
                    case MainGame.LoadScenseBtnShowType.None:
                        WexinBtn.transform.HideCanvasGroup();
                        break;
                    case MainGame.LoadScenseBtnShowType.Wexin:
                        //是否显示开始按钮
                        IDebug.Log("显示进入按钮");
                            
                        // With the button switched off, invoking its click runs the login listener
                        // as if the player had pressed it.
                        if (!mIsShowStartBtn)
                        {
                            //不需要显示开始按钮直接开始游戏
                            WexinBtn.onClick.Invoke();
                        }
                        else
                        {
                            //显示开始按钮
                            WexinBtn.transform.ShowCanvasGroup();
                        }
                        RunTimePrefiler.End("GameStart");
                        break;
                    case MainGame.LoadScenseBtnShowType.Tip:
                        break;
                }
            }).AddTo(this);
        }).AddTo(this);

        Transform mImage = GameObject.Find("Canvas/Image").transform;

        //加载场景
        Singlton<MainGame>.Instance.LoadScenseSchdule.Subscribe(value =>
         {
             if (value > 0.01f)
             {
                 mImage.HideCanvasGroup();
             }
         }).AddTo(this);
    }

    /// <summary>
    /// 获取游戏开始页面是否显示的开关
    /// </summary>
    public void GetServerIsShowStartBtnInfo()
    {
        StartCoroutine("IE_GetServerSwitch");
    }

    IEnumerator IE_GetServerSwitch()
    {
        UnityWebRequest mRequest = UnityWebRequest.Get("https://cn.game.example/param/get?key=wsbgt_loading_startbtn");
        yield return mRequest.SendWebRequest();
        // A failed request leaves the button shown.
        if (mRequest.isNetworkError || mRequest.isHttpError)
        {
            mIsShowStartBtn = true;
        }
        else
        {
            IsShowStartBtn mStartBtn = JsonMapper.ToObject<IsShowStartBtn>(mRequest.downloadHandler.text);
            if (mStartBtn != null)
            {
                // Only the exact value "1" shows the button; "0" or any other string makes the
                // game start without it.
                mIsShowStartBtn = mStartBtn.paramValue == "1";
                IDebug.Log("获取启动开关数据:" + mIsShowStartBtn);
            }
        }
        mRequest.Dispose();

    }

}
