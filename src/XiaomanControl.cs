/*
 * Shows a button whose image comes from the Android side. Awake creates one persistent
 * ReciveAnddroidHelp, held in a static field and shared by every instance. Start hides the button,
 * waits one second and calls addXiaomanEntry. It then loads the image at the address before the
 * first '@' in the success message and reveals the button once the guide has advanced far enough.
 * A click calls showXiaoman and counts an xm_click event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using UniRx;

public class XiaomanControl : MonoBehaviour {


    public Button Btn;

    public Image GetImg;

    public bool IsActive = true;

    static ReciveAnddroidHelp mHelp;

    void Awake()
    {
        // Inactive instances create no helper, and Start hides their object.
        if (!IsActive)
        {
            return;
        }
        if (mHelp != null)
        {
            return;
        }

        GameObject gameObject = new GameObject("ReciveAnddroidHelp");

        DontDestroyOnLoad(gameObject);

        mHelp = gameObject.AddComponent<ReciveAnddroidHelp>();

    }
    // Use this for initialization
    void Start () {
        if (!IsActive)
        {
            this.gameObject.SetActive(false);
            return;
        }


        UIExtension.HideCanvasGroup(transform);
        Observable.Timer(TimeSpan.FromSeconds(1f)).Subscribe(
            _ => {

                mHelp.CallAndroid("addXiaomanEntry",
                            (string succMsg) =>
                            {
                                ObservableWWW.GetWWW(succMsg.Split('@')[0]).Subscribe(value => {
                                    IDebug.Log("加载头像成功");

                                    Texture2D texture = value.texture;

                                    // The sprite covers the whole texture, with its pivot at the
                                    // bottom-left corner.
                                    Sprite newSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0f, 0f));

                                    GetImg.sprite = newSprite;

                                    // Below guide step 10, the button stays hidden and is checked
                                    // every 2 seconds until the step reaches 15; from step 10
                                    // upward it shows at once. The interval keeps running after
                                    // the button shows, until this object is destroyed.
                                    if (GameDataMgr.Simple.Data.GuideNowStep < 10)
                                    {
                                        Observable.Interval(TimeSpan.FromSeconds(2f)).Subscribe(_1 => {
                                            if (GameDataMgr.Simple.Data.GuideNowStep >= 15)
                                            {
                                                UIExtension.ShowCanvasGroup(transform);
                                            }
                                        }).AddTo(this);
                                    }
                                    else {
                                        UIExtension.ShowCanvasGroup(transform);

                                    }
                                });
                            },
                            (string faildMsg) =>
                            {

                            }
                            );

            }
        ).AddTo(this);

        ButtonExtension.ButtonAddListener(Btn, (() =>
        {
            mHelp.CallAndroid("showXiaoman",
                        (string msg) =>
                        {

                        },
                        (string msg) =>
                        {

                        }
            );

            UmengDisMgr.Instance.CountOnNumber("xm_click", null);

        }));

    }
	
}
