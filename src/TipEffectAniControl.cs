using DG.Tweening;
using UnityEngine;

public class TipEffectAniControl : MonoBehaviour
{
	public Transform BtnEffect;
	public Transform Tip;
    CanvasGroup mBtnEffectCG;
    CanvasGroup mTipCG;

	void Awake()
	{
		mBtnEffectCG = BtnEffect.GetComponent<CanvasGroup>();
		if (mBtnEffectCG==null)
		{
			mBtnEffectCG = BtnEffect.gameObject.AddComponent<CanvasGroup>();
		}
		mTipCG = Tip.GetComponent<CanvasGroup>();
		if (mTipCG == null)
		{
			mTipCG = Tip.gameObject.AddComponent<CanvasGroup>();
		}
		IsShow(false);
	}
	public void IsShow(bool isShow)
	{
		IsShowCG(mBtnEffectCG,isShow);
		IsShowCG(mTipCG, isShow);
    }

	void IsShowCG(CanvasGroup cg,bool isshow)
	{
		cg.alpha = isshow ? 1 : 0;
		cg.interactable = false;
		cg.blocksRaycasts = false;
    }

}
