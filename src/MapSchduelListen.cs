/*
 * Reveals a group of decoration objects once building progress reaches a set value. At Awake it
 * gathers the objects, records each one's original scale or local position, and shows or hides
 * them according to whether the ornament is already owned. It then listens to building progress
 * and raises a one-time ornament tip, remembered in PlayerPrefs, when progress lands on or just
 * past the threshold. Show tweens objects back to the recorded values and then hands this object
 * to GameAutoCombin.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class MapSchduelListen : MonoBehaviour
{
    public enum ShowType
    {
        Pos,
        Scale
    }
    public ShowType ObjsShowType = ShowType.Scale;

    /// <summary>
    /// Inspector data for one decoration stage: the progress threshold, the reward icon, the
    /// ornament name and the scene objects it controls.
    /// </summary>
    [Serializable]
    public class UIShowInfo
    {
        [Header("进度值")]
        public int SchduleValue;
        [Header("展示UI")]
        public Sprite UISprite;
        [Header("装饰命名")]
        public string OrnamentName;
        [Header("实际对象")]
        public Transform[] AllObjs;
    }
    public UIShowInfo MUIShowInfo;


    /// <summary>
    /// Holds the original localScale in Scale mode, but the original localPosition in Pos mode.
    /// Show tweens back to these values.
    /// </summary>
    Dictionary<Transform, Vector3> mDic_AllObjsScale;
    public ReactiveProperty<bool> IsAttainTarget = new ReactiveProperty<bool>(false);
    public ReactiveProperty<bool> IsShowed = new ReactiveProperty<bool>(false);

    /// <summary>
    /// The key is built once and then cached. Example: MakingLevel 3 and SchduleValue 40 give
    /// "3MapSchduleListen_40". A later change of level does not change the key for this instance.
    /// </summary>
    private string SchduleSstateKey
    {
        get
        {
            if (mSchduleStatueKey == null)
            {
                mSchduleStatueKey = Singlton<MainGame>.Instance.MakingLevel + "MapSchduleListen_" + MUIShowInfo.SchduleValue;
            }

            return mSchduleStatueKey;
        }
    }
    string mSchduleStatueKey;


    /// <summary>
    /// Any stored nonzero value reads as true. The setter writes 1 or 0.
    /// </summary>
    private bool IsShowSchduleGetTip
    {
        get
        {
            if (PlayerPrefs.GetInt(SchduleSstateKey, 0) == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        set
        {
            PlayerPrefs.SetInt(SchduleSstateKey, value == true ? 1 : 0);
        }
    }

    /// <summary>
    /// Stops this instance from raising the tip more than once during its lifetime, even before the
    /// stored flag is read.
    /// </summary>
    bool mIsShowOrnamentTip = false;

    void Awake()
    {
        // With no objects assigned in the inspector, all direct children are used instead.
        if (MUIShowInfo.AllObjs.Length < 1)
        {
            int childCount = transform.childCount;

            List<Transform> mchilds = new List<Transform>(childCount);
            for (int i = 0; i < childCount; i++)
            {
                Transform manyObj = transform.GetChild(i);
                mchilds.Add(manyObj);
            }

            MUIShowInfo.AllObjs = new Transform[mchilds.Count];

            for(int i = 0; i < mchilds.Count; i++)
            {
                MUIShowInfo.AllObjs[i] = mchilds[i];
            }
        }

        mDic_AllObjsScale = new Dictionary<Transform, Vector3>(MUIShowInfo.AllObjs.Length);
        for (int i = 0; i < MUIShowInfo.AllObjs.Length; i++)
        {
            Transform mtrans = MUIShowInfo.AllObjs[i];
            // Marked non-static so the objects can be scaled or moved at runtime.
            mtrans.gameObject.isStatic = false;
            if (ObjsShowType == ShowType.Scale)
            {
                mDic_AllObjsScale.Add(mtrans, mtrans.localScale);
            }
            else
            {
                mDic_AllObjsScale.Add(mtrans, mtrans.localPosition);
            }
        
        }

        // This runs after the original values are recorded, because Hide changes scale or
        // position, which would otherwise be captured.
        AutoCheckIsShow();

        Singlton<GameBuildingMgr>.Instance.BuildingSchdule.Subscribe(value =>
        {
            if (mIsShowOrnamentTip)
            {
                return;
            }
            // Example: with SchduleValue 40, progress 40 or 41 raises the tip, while 39 or 42 does
            // not.
            int schduleDis = value - MUIShowInfo.SchduleValue;
            if (schduleDis >= 0 && schduleDis < 2)
            {
                if (!IsShowSchduleGetTip)
                {
                    // Any exception thrown while loading the "_d" icon or updating the tip is
                    // swallowed, so the flags below are still set.
                    try
                    {
                        Singlton<MainGame>.Instance.UpdateOrnamentTip(MUIShowInfo.OrnamentName,
                    Resources.Load<Sprite>("AwardUIRes/" + MUIShowInfo.UISprite.name + "_d"), MUIShowInfo.SchduleValue,
                    this);
                    }
                    catch (Exception)
                    {
                    }
                  

                    // The stored flag means the tip is not raised again for this level and
                    // threshold in later sessions. A count event with the ornament name is also
                    // reported.
                    mIsShowOrnamentTip = true;
                    IsShowSchduleGetTip = true;

                    //统计
                    UmengDisMgr.Instance.CountOnNumber("decorate_achieve", MUIShowInfo.OrnamentName);
                }
            }
        }).AddTo(this);

        // Registers this threshold with MainGame. The subscription above is disposed together with
        // this component through AddTo(this).
        Singlton<MainGame>.Instance.AddOrnamentSchdule(MUIShowInfo.SchduleValue);

    }

    public void AutoCheckIsShow()
    {
        int playLevel = Singlton<MainGame>.Instance.ShowingLevel;
        bool isGet = GamePrefabsData.GameScenseOrnamentInfo.IsGet(playLevel, MUIShowInfo.SchduleValue);
        // Levels before the one currently being built count as already owned, whatever IsGet
        // reports.
        if (playLevel < GameDataMgr.Simple.MakingLevel)
        {
            isGet = true;
        }


        if (isGet == true)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    public  void Hide()
    {
        for (int i = 0; i < MUIShowInfo.AllObjs.Length; i++)
        {
            Transform mAllObj = MUIShowInfo.AllObjs[i];
            if (ObjsShowType == ShowType.Scale)
            {
                mAllObj.localScale = Vector3.zero;
            }
            else
            {
                // Moves the object 5 units down instantly, using a tween with duration 0. It is
                // relative, so each call lowers the object another 5. Show restores the recorded
                // position.
                mAllObj.DOLocalMoveY(mAllObj.localPosition.y - 5, 0);
            }
        }
    }

    public void Show()
    {
        foreach (var item in mDic_AllObjsScale)
        {
            if (ObjsShowType == ShowType.Scale)
            {
                item.Key.DOScale(item.Value, ShowTime).SetEase(Ease.OutBack);
            }
            else
            {
                item.Key.DOLocalMove(item.Value, ShowTime).SetEase(Ease.OutBack);
            }
        }
        // After the 0.5 second reveal the object is added to GameAutoCombin. This timer is not
        // tied to the component's lifetime.
        Observable.Timer(TimeSpan.FromSeconds(ShowTime)).Subscribe(_ =>
        {
            Singlton<GameAutoCombin>.Instance.Add(gameObject);
        });
    }

    const float ShowTime = 0.5f;
}
