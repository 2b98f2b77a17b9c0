/*
 * Shows a one-time level-info guide pointer on the main panel after a delay, but only once the
 * saved guide step is at least 15. A UniRx timer fires after
 * UnRixTimeMgr.GetDelaySecondTime(mdurionTime), checks that the level button is shown and that
 * MainPanel is the top panel, and then builds a GuideModelV1 aimed at MainPanel.LvInfo with a
 * tinted mask. The handle of the latest timer is kept in the static mObser so that Cancel can stop
 * a pending show.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class LevelInfoGuideControl
{
    /// <summary>
    /// Black mask at alpha 100/255, about 0.39, so the scene stays visible behind the guide.
    /// </summary>
    private static Color mMaskColor = new Color(0, 0, 0, 100 / 255f);

    private static Vector3 mGuideOffset = new Vector3(0.4f, 0.2f);


    private static IDisposable mObser;

    public static void Active(float mdurionTime)
    {
        // Returns before any timer exists, so mObser stays whatever it was from an earlier call.
        if(GameDataMgr.Simple.Data.GuideNowStep < 15)return;

        mObser = Observable.Timer(UnRixTimeMgr.GetDelaySecondTime(mdurionTime)).Subscribe(_ =>
        {
            // If the level button is hidden when the timer fires, nothing is shown and no retry is
            // scheduled.
            if (MainGame.Instance.IsShowGameLvCliclBtn.Value)
            {
                var mBasePanel = UIPanelManager.Instance.GetPeekPanel();

                if (mBasePanel.GetComponent<MainPanel>() == null)
                {
                    // Another panel is on top, so the call re-arms a fresh timer with the same
                    // delay and overwrites mObser. Cancel then disposes the retry rather than the
                    // fired timer.
                    Active(mdurionTime);

                    return;
                }


                GuideModelV1 mGuide = new GuideModelV1(mBasePanel.transform);
                var mLvInfo = mBasePanel.GetComponent<MainPanel>().LvInfo;
                // Pointer sits at the level info's position shifted by (0.4, 0.2), aimed
                // down-right.
                mGuide.ShowGuidePoint(GuideModelV1.DirPointType.Down_Right,
                    (Vector2)(mLvInfo.position + mGuideOffset), mLvInfo);


                mGuide.mGuideModel_V.Mask.GetComponent<Image>().color = mMaskColor;

                // Flags make each listener act only on its first click, since AddListener runs the
                // handler on every later click too.
                var isClick = false;
                mLvInfo.transform.Find("ClickBtn").GetComponent<Button>().onClick.AddListener(() =>
                {
                    if (!isClick)
                    {
                        isClick = true;

                        mGuide.HideGuidePoint();
                        mGuide.Destroy();
                    }
                });

                // The mask gets a Button at runtime so a tap outside the target can hide the dark
                // overlay, while the pointer stays until ClickBtn is pressed.
                var maskBtn = mGuide.mGuideModel_V.Mask.gameObject.AddComponent<Button>();
                var isClickMask = false;
                maskBtn.onClick.AddListener(() =>
                {
                    if (!isClickMask)
                    {
                        isClickMask = !isClickMask;
                        mGuide.mGuideModel_V.Mask.HideCanvasGroup();
                    }
                });
            }
        });
    }

    public static void Cancel()
    {
        mObser?.Dispose();
    }
}
