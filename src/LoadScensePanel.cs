/*
 * Mirrors a shared load progress value into a fill bar and a percentage text, and counts three
 * progress marks under one event key. Each entry clears air corridors and bubbles, and after the
 * first entry also brick tween paths. It then resets progress and hides the air bubble canvas
 * until exit.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
public class LoadScensePanel : BasePanel
{
    public Image Slidervalue;
    public Text SliderText;
    private Action mLoadIsDone;
    private const string UmengKey = "FirstEnterGameLoadingsuccess";
    private static string[] UmengValue = new[] {"0%","50%","100%"};
    public Transform BGMask;
    protected override void MAwake()
    {
        // The object may lack a CanvasGroup, so one is added; alpha 0 keeps the panel invisible
        // until OnEnter shows it.
        canvasGroup = transform.GetComponent<CanvasGroup>();
        if (canvasGroup== null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
        canvasGroup.alpha = 0;
    }
    private bool isFrist = true;
    void Start()
    {
        SliderControlOnLoadInfo();
        RunTimePrefiler.End("EnterLoadPanel");
        Singlton<MainGame>.Instance.IsInitGame.Value = false;
    }
    public override void OnEnter()
    {
        IsShowPanel(true);
        Singlton<AirCorridorPathControl>.Instance.CleanAllAirCorridor();
        // The first entry skips CleanDci_DoTweenPath; every later entry runs it.
        if (isFrist)
        {
            isFrist = false;
        }
        else
        {
            Singlton<BrickMgr>.Instance.CleanDci_DoTweenPath();
        }
        // Progress and fill are zeroed on each entry so a new load starts from an empty bar.
        Singlton<MainGame>.Instance.LoadScenseSchdule.Value = 0f;
        Slidervalue.fillAmount = 0f;
        Singlton<MainGame>.Instance.IsShowAirbubbleCanvas(false);
        Singlton<AirBubbleControl>.Instance.RecycleAllAirbubble();
        Singlton<WithdrawRedSchduleConfig>.Instance.Init();
    }

    public override void OnPause()
    {
        IsShowPanel(false);
    }

    public override void OnSume()
    {
        IsShowPanel(true);
    }

    public override void OnExit()
    {
        IsShowPanel(false);
        Singlton<MainGame>.Instance.IsShowAirbubbleCanvas(true);
    }

    private void SliderControlOnLoadInfo()
    {
        // The 0% mark is counted once, when Start subscribes.
        UmengDisMgr.Instance.CountOnPeoples(UmengKey, UmengValue[0]);
        Debug.Log("加载场景进入");
        Singlton<MainGame>.Instance.LoadScenseSchdule.Subscribe(value =>
        {
            //进度条
            Slidervalue.fillAmount = value;
            // The int cast truncates, so 0.456 reads 45%.
            SliderText.text = $"{((int) (value * 100))}%";
            //友盟
            // The bar moves in steps of 0.01, so each mark is met once a load.
            if (Math.Abs(value - 0.5f) < 0.005f)
            {
                UmengDisMgr.Instance.CountOnPeoples(UmengKey, UmengValue[1]);
            }
            else if (Math.Abs(value - 0.99f) < 0.005f)
            {
                UmengDisMgr.Instance.CountOnPeoples(UmengKey, UmengValue[2]);
            }
        }).AddTo(this);
    }
    private void IsShowPanel(bool isShow)
    {
        if (isShow)
        {
            canvasGroup.alpha = 1;
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
        }
        else
        {
            canvasGroup.alpha = 0;
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
        }
    }
}
