using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;
using UniRx;
using System;
using System.Collections.Generic;

public class AutoBroadcastMgr : Singlton<AutoBroadcastMgr>
{

	Dictionary<Transform, BroadcastInfo> mDic_broadcastinfo = new Dictionary<Transform, BroadcastInfo>(5);

	public class BroadcastInfo
	{
		public CanvasGroup CG;
		public Text Dir;
	}

	public BroadcastInfo GetBroadInfo(Transform mtrans)
	{
		BroadcastInfo info;
		mDic_broadcastinfo.TryGetValue(mtrans, out info);
        if (info == null)
        {
			info = new BroadcastInfo();
			info.CG = mtrans.GetComponent<CanvasGroup>();
			if (info.CG==null)
			{
				info.CG = mtrans.gameObject.AddComponent<CanvasGroup>();
			}
			info.Dir = mtrans.Find("Text").GetComponent<Text>();
        }
		return info;
	}

	static string BroadcastName = "Broadcast";
	static string[] RmbValues = new string[] { "100", "150", "200", "800", "1000", "2000" };

    static string nameColor = "FFFC00";
    static string RmbColor = "FFFC00";

	static Vector3 offset = new Vector3(0, 1, 0);
    static float addvalue = 1.4f;
    static float moveTime = 0.3f;
    static float hideTime = 0.5f;

	bool mCountTime = true;
    public void InitWithdrawBroadcast(float timeDis,Transform mCanvas)
    {
		mBroadCastCanvas = mCanvas;
		float delayTime = NextShowTime;
        float nowTime = 0;
		Observable.EveryFixedUpdate().Subscribe(_ => 
		{
			if (mCountTime)
			{
				nowTime += Time.deltaTime;
				if (nowTime >= delayTime)
				{
					nowTime = 0;
					delayTime = NextShowTime;
					PlayBroadcast();
				}
			}
		});
    }

    float NextShowTime
    {
        get
        {
            return UnityEngine.Random.Range(3, 6);
        }
    }

	Transform mBroadCastCanvas;
    void PlayBroadcast()
    {
		if (Singlton<GuideMgr>.Instance.guideStep.Value > 0 && Singlton<GuideMgr>.Instance.guideStep.Value < 15)
		{
			return;
		}
        if (UIPanelManager.Instance.GetPeekPanel().GetComponent<MainPanel>() == null)
        {
			return;
        }
		mCountTime = false;

		string name = RandomName.GetRandomID(8, true, 4);
		string Rmb = RmbValues[UnityEngine.Random.Range(0, RmbValues.Length)];
		string dir = string.Format("恭喜: 玩家: \"{0}\" 成功提现 {1} 元",
   name,Rmb,nameColor,RmbColor);

        var mpool = PoolManager.Pools["pool"];
        var mBoadcast =mpool.Spawn(BroadcastName);
	   mBoadcast.SetParent(mBroadCastCanvas);
	   mBoadcast.localPosition = Vector3.zero;

       mBoadcast.position = MainPanel.Instance.wokerBtn.transform.position+offset;
		mBoadcast.DOMoveY(MainPanel.Instance.wokerBtn.transform.position.y + addvalue, moveTime);
       mBoadcast.localScale = Vector3.one;

	   var info = GetBroadInfo(mBoadcast);

		info.CG.DOFade(1, moveTime);
		info.Dir.text = dir;
        Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(_1 =>
        {
			info.CG.DOFade(0, hideTime).OnComplete(() => { mpool.Despawn(mBoadcast); mCountTime = true; });
        });
    }
}
