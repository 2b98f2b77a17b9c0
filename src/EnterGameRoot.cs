/*
 * Runs the first loading screen. It logs an analytics event, cycles a "loading" tip with growing
 * dots, and slides the cloud images and one bouncing figure from their start to their end
 * positions. After 1.5 seconds it switches to the LoadingScense scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UnityEngine.Events;
using System;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

public class EnterGameRoot : MonoBehaviour
{
    public Text Tip;
    float mUpdateTimeDIs = 0.1f;
    private int index = 0;
    private string[] mDir = new string[] { "正在加载", "正在加载.", "正在加载..", "正在加载...", "正在加载....", };

    public List<ClondAttribute> mList_Clond;
    public ClondAttribute mBaogongtou;
    [Serializable]
    public class ClondAttribute
    {
        public Transform mTrans;
        public Vector3 StartPos;
        public Vector3 EndPos;
    }

    void Start()
    {
        UmengDisMgr.Instance.CountOnPeoples("FirstEnterGameLoading", null);
        TipAni();
        ClondAni();
        // This timer is not tied to the object's lifetime, so the scene load fires even if this
        // component goes away.
        Observable.Timer(TimeSpan.FromSeconds(1.5f)).Subscribe(_ =>
        {
            SceneManager.LoadScene("LoadingScense");
        });

    }


    private void TipAni()
    {

        // Every 0.1 s the index advances and wraps after the last entry, so the dots run 0 to 4
        // and then back to none.
        Observable.Interval(TimeSpan.FromSeconds(mUpdateTimeDIs)).Subscribe(_ =>
        {
            index++;
            if (index > mDir.Length - 1)
            {
                index = 0;
            }
            Tip.text = mDir[index];
        }).AddTo(this);
    }

    private void ClondAni()
    {
        // With no clouds the method returns at once, so the figure below does not animate either.
        if (mList_Clond == null || mList_Clond.Count == 0)
        {
            return;
        }
        for (int i = 0; i < mList_Clond.Count; i++)
        {
            mList_Clond[i].mTrans.GetComponent<RectTransform>().anchoredPosition = mList_Clond[i].StartPos;
            // Clouds take 2 s; the figure below takes 1.5 s and bounces as it lands.
            mList_Clond[i].mTrans.GetComponent<RectTransform>().DOAnchorPos(mList_Clond[i].EndPos, 2f);
        }
        if (mBaogongtou.mTrans != null)
        {
            mBaogongtou.mTrans.GetComponent<RectTransform>().anchoredPosition = mBaogongtou.StartPos;
            mBaogongtou.mTrans.GetComponent<RectTransform>().DOAnchorPos(mBaogongtou.EndPos, 1.5f).SetEase(Ease.OutBounce);
        }
    }

}
