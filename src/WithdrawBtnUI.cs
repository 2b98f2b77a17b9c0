/*
 * Balance button that shows the player's money and animates increases. It keeps lastRmb as the
 * shown amount. When HaveRmb rises, it sends a burst of pooled icons flying to the "hbicon" child,
 * then tweens the text from the old amount to the new one. Clicking opens the withdraw panel once
 * the guide has passed a set step.
 */
using UnityEngine.UI;
using UnityEngine;
using UniRx;
using System.Data.Common;
using System;
using DG.Tweening;
using PathologicalGames;
using Newtonsoft.Json.Linq;
using DG.Tweening.Core;

/// <summary>
/// 红包按钮管理
/// </summary>
public class WithdrawBtnUI : MonoBehaviour
{
    // 点击事件
    public Button CLickBtn;
    public Text ShowText;
    public Image SliderValue;

    private string mHbPoolName = "pool";
    private string mHbName = "HbImg";
    /// <summary>
    /// The amount on display; during a count-up tween it lags behind HaveRmb.
    /// </summary>
    public float lastRmb = 0;

    void Start()
    {
        lastRmb = Singlton<MainGame>.Instance.HaveRmb.Value;
        // Without a button, Start returns before subscribing, so the text never updates.
        if(CLickBtn==null)
        {
            return;
        }

        CLickBtn.ButtonAddListener(ClickBtnLogic);

        // Subscribe fires at once with the current value, which equals lastRmb, so the first call
        // only writes the text.
        Singlton<MainGame>.Instance.HaveRmb.Subscribe((float value) =>
        {
            if (lastRmb == Singlton<MainGame>.Instance.HaveRmb.Value)
            {
                ShowText.text = $"{lastRmb.ToString("0.00")}元";
                return;
            }
            else if (Singlton<MainGame>.Instance.HaveRmb.Value < lastRmb)
            {
                return;
            }

            // Random.Range with int bounds excludes the maximum, so 8 to 11 icons are sent.
            DoAnimPos(UnityEngine.Random.Range(8, 12), Vector2.zero);

            // The count-up begins 0.2 s after the icons start and runs for 0.5 s. OnComplete sets
            // the exact target in case the last tween step falls short.
            Observable.Timer(TimeSpan.FromSeconds(0.2f)).Subscribe(l =>
            {
                DOTween.To(() =>
                {
                    return lastRmb;
                }, x =>
                {
                    lastRmb = x;
                }, value, 0.5f).OnUpdate(() =>
                {
                    ShowText.text = $"{lastRmb.ToString("0.00")}元";
                }).OnComplete(() =>
                {
                    lastRmb = value;
                });
            });
        }).AddTo(this);
    }

    /// <summary>
    /// The dummy tween only acts as a timer lasting 0.05 × num seconds. Every 0.05 s of accumulated
    /// frame time it spawns one icon, so num 10 gives about ten icons over 0.5 s.
    /// </summary>
    public void DoAnimPos(int num, Vector2 start)
    {
        System.Random random = new System.Random();
        float time = 0;
        float tween = 0;
        DOTween.To(() =>
        {
            return tween;
        }, x =>
        {
            tween = x;
        }, 1, 0.05f * num).SetEase(Ease.Linear).OnUpdate(() =>
        {
            time += Time.deltaTime;
            if (time >= 0.05f)
            {
                time = 0;
                OneGold(random, start, transform.Find("hbicon").position, null);
            }
        });
    }
    public void OneGold(System.Random random, Vector2 starPos, Vector2 endPos, Transform obj)
    {
        Transform aImage = PoolManager.Pools[mHbPoolName].Spawn(mHbName);
        aImage.SetParent(UIPanelManager.Instance.mUIFrameCanvas.transform);
        aImage.localScale = Vector2.one;
        aImage.localPosition = starPos;
        RectTransform rec = aImage.GetComponent<RectTransform>();
        rec.anchoredPosition = starPos;
        // The burst offset is (±rannum, ±(50 − rannum)); for example, rannum 20 gives (±20, ±30),
        // so each icon lands 50 units from the start by x + y distance.
        int rannum = random.Next(0, 50);
        rec.DOAnchorPos(new Vector2(rannum * GetOneOrMinusOne(random), (50 - rannum) * GetOneOrMinusOne(random)) + starPos, 0.3f).SetEase<TweenerCore<Vector2, Vector2, DG.Tweening.Plugins.Options.VectorOptions>>(Ease.OutBack).OnComplete(() =>
        {
            // After the burst, the icon flies to endPos in world space, fades to 0.9 alpha, and
            // only then goes back to the pool.
            rec.DOMove(endPos, 1f).SetEase<TweenerCore<Vector3, Vector3, DG.Tweening.Plugins.Options.VectorOptions>>(Ease.InBack).OnComplete(() =>
            {
                aImage.GetComponent<Image>().DOFade(0.9f, 0.2f).OnComplete(() =>
                {
                    PoolManager.Pools[mHbPoolName].Despawn(aImage);
                });
            });
        });
    }

    static int GetOneOrMinusOne(System.Random r)
    {
        // r.Next() & 2 is either 0 or 2, so the result is −1 or 1.
        return (r.Next() & 2) - 1;
    }

    void ClickBtnLogic()
    {
        // Clicks are ignored until the guide step passes GuideStepBeforBanClick.
        if (GameDataMgr.Simple.Data.GuideNowStep <= Singlton<MainGame>.Instance.GuideStepBeforBanClick)
        {
            return;
        }

        UIPanelManager.Instance.PushPanel(PanelType.WithdrawPanel);
    }
}
