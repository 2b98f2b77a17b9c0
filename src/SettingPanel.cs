/*
 * Binds sound, music and vibration toggles to saved switches, each saved on every change. It shows
 * the user's avatar, name and device ID from reactive values, and slides the toggle rows in each
 * time the panel opens. The toggle handlers are wired in MAwake. OnEnter then pushes the saved
 * values into the toggles, which fires those handlers whenever a value differs. A message ad
 * follows the panel's enter, pause, resume and exit.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : BasePanel
{
    public Text wcNameText;
    public Text idText;
    public Toggle soundToggle;
    public Toggle musicToggle;
    public Toggle shakeToggle;
    public Button exitBtn;
    public Button closeBtn;
    public Transform toggleParent;
    public Image Avatar;
 

    protected override void MAwake()
    {
        base.MAwake();
        closeBtn.ButtonAddListener(() => 
        {
            UIPanelManager.Instance.PopPanel();
        });

        exitBtn.ButtonAddListener(() =>
        {
            UIPanelManager.Instance.PushPanel(PanelType.ExitGamePanel);
        });


        soundToggle.onValueChanged.AddListener((isOn) =>
        {
            GameDataMgr.Simple.Data.SoundSwitch = isOn;
            // Off lowers the category volume to 0.01 instead of 0.
            if (isOn)
            {
                AudioController.GetCategory("GameSound").Volume = 1f;
            }
            else
            {
                AudioController.GetCategory("GameSound").Volume = 0.01f;
            }
            GameDataMgr.Simple.SaveData();

        });

        musicToggle.onValueChanged.AddListener((isOn) =>
        {
            GameDataMgr.Simple.Data.MusicSwitch = isOn;
            if (isOn)
            {
                AudioController.GetCategory("Music").Volume = 1f;
            }
            else
            {
                AudioController.GetCategory("Music").Volume = 0.01f;
            }
            GameDataMgr.Simple.SaveData();
        });

        shakeToggle.onValueChanged.AddListener((isOn) =>
        {
            GameDataMgr.Simple.Data.ShakeSwith = isOn;
            GameDataMgr.Simple.SaveData();
        });
    }

    void Start()
    {
        // Null values are skipped, so a value not yet loaded does not clear what is shown.
        // AddTo(this) ends each subscription with the component.
        WechatInfo.UserUrl_sprite.Subscribe(value =>
        {
            if (value == null) return;
            Avatar.sprite = value;
        }).AddTo(this);
        WechatInfo.UserName.Subscribe(value =>
        {
            if (value == null) return;
            wcNameText.text = value;
        }).AddTo(this);
        Singlton<MainGame>.Instance.mAndroidID.Subscribe(value =>
        {
            if (value == null) return;
            idText.text = value;
        }).AddTo(this);
    }

    //每次打开的时候刷新一次UI 11.7
    public void RefreshUI()
    {
        soundToggle.isOn = GameDataMgr.Simple.Data.SoundSwitch;
        musicToggle.isOn = GameDataMgr.Simple.Data.MusicSwitch;
        shakeToggle.isOn = GameDataMgr.Simple.Data.ShakeSwith;

        // Each row is first moved to x = 1027, keeping its y, so DoUIAnim can slide it back to
        // 303.75 on every open.
        for (int i = 0; i < toggleParent.childCount; i++)
        {
            toggleParent.GetChild(i).transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(1027, toggleParent.GetChild(i).transform.GetComponent<RectTransform>().anchoredPosition.y);
        }

        DoUIAnim();

       

    }

    /// <summary>
    /// After 0.25 s each row slides to x 303.75 over 0.5 s with an OutBack ease, staggered by 0.025
    /// s per index. The row at index 3 therefore starts 0.075 s after the first.
    /// </summary>
    public void DoUIAnim()
    {
        Observable.Timer(TimeSpan.FromSeconds(0.25f)).Subscribe(_ =>
        {
            for (int i = 0; i < toggleParent.childCount; i++)
            {
                toggleParent.GetChild(i).transform.GetComponent<RectTransform>().DOAnchorPosX(303.75f, 0.5f).SetDelay(i * 0.025f).SetEase(Ease.OutBack);
            }
        }).AddTo(this);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        RefreshUI();
        GameAdControl.Instance.ShowMessageAd("msg");
    }

    public override void OnPause()
    {
        base.OnPause();
        GameAdControl.Instance.HideMessageAd();
    }

    public override void OnSume()
    {
        base.OnSume();
        GameAdControl.Instance.ShowMessageAd("msg");
    }
    public override void OnExit()
    {
        base.OnExit();
        GameAdControl.Instance.HideMessageAd();
    }
}
