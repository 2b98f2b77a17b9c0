/*
 * Builds a tutorial overlay from a Resources prefab: a mask plus four diagonal arrows that loop
 * outward and back. ShowGuidePoint reveals one arrow at a screen position and lifts the target
 * transform under the overlay so it draws above the mask; HideGuidePoint puts it back, so the two
 * must be called in pairs. Visibility is switched through CanvasGroup alpha and raycast flags
 * rather than deactivation, so the looping tweens keep running. Destroy kills those tweens before
 * destroying the overlay.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 
/// 引导模块
/// 
/// </summary>
public class GuideModelV1
{
    public GameObject mGuideModel { get; private set; }
    public GuideModel_V mGuideModel_V { get; private set; }

    /// <summary>
    /// Holds one looping sequence per arrow so Destroy can kill them; nothing else stops these
    /// tweens.
    /// </summary>
    private List<Sequence> mAllDoTweenAni = new List<Sequence>(4);
    //默认布局
    private Transform mShowingDefalutParent;
    /// <summary>
    /// Parent and local position of the highlighted transform, captured by ShowGuidePoint and
    /// restored by HideGuidePoint.
    /// </summary>
    private Vector3 mDefalutParentLocalPos;
    private Transform mShowingTrans;
    /// <summary>
    /// Each value selects the DirpointCenterPoint child at the same index, 0 to 3, so the prefab's
    /// arrow order must match.
    /// </summary>
    public enum DirPointType
    {
        Up_Left,
        Up_Right,
        Down_Left,
        Down_Right,
    }


    public GuideModelV1(Transform mGuideParent)
    {
        var mPrefab = Resources.Load<GameObject>("GuideModelV1/GuideModelV1");
        mGuideModel = GameObject.Instantiate(mPrefab, mGuideParent, false);
        mGuideModel_V = mGuideModel.GetComponent<GuideModel_V>();
        // Started once here; each arrow's anchored position at this moment is the point its loop
        // returns to.
        PlayDirPointAni();
    }

    /// <summary>
    /// 每次进入关卡调用一次
    /// </summary>
    public virtual void InitGuide()
    {
        // mGuideModel_V 设置为默认大小
        mGuideModel.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        mGuideModel.transform.rotation = Quaternion.Euler(Vector3.zero);
        mGuideModel.transform.localScale = Vector3.one;
        UI_HideObj(mGuideModel_V.Mask.gameObject);
        UI_HideObj(mGuideModel_V.DirpointCenterPoint.gameObject);
    }

    public virtual void ShowGuidePoint(DirPointType dir, Vector2 pos, Transform showTrans)
    {
        // Hides all four arrows first so only the one chosen below stays visible.
        HideAllDirPoint();
        mGuideModel.transform.SetAsLastSibling();
        UI_ShowObj(mGuideModel_V.Mask.gameObject);
        UI_ShowObj(mGuideModel_V.DirpointCenterPoint.gameObject);
        switch (dir)
        {
            case DirPointType.Up_Left:
                UI_ShowObj(mGuideModel_V.DirpointCenterPoint.GetChild(0).gameObject);
                break;
            case DirPointType.Up_Right:
                UI_ShowObj(mGuideModel_V.DirpointCenterPoint.GetChild(1).gameObject);
                break;
            case DirPointType.Down_Left:
                UI_ShowObj(mGuideModel_V.DirpointCenterPoint.GetChild(2).gameObject);
                break;
            case DirPointType.Down_Right:
                UI_ShowObj(mGuideModel_V.DirpointCenterPoint.GetChild(3).gameObject);
                break;
            default:
                break;
        }
        // pos is applied as a world position, not an anchored one.
        mGuideModel_V.DirpointCenterPoint.position = pos;
        mShowingTrans = showTrans;
        // Captured before the reparenting below; a second ShowGuidePoint before HideGuidePoint
        // would record the overlay itself as the parent.
        mShowingDefalutParent = mShowingTrans.parent;
        mDefalutParentLocalPos = mShowingTrans.localPosition;
        // SetParent keeps the world position by default, so the target stays in place on screen
        // while moving above the mask in draw order; the arrows are then raised above it.
        mShowingTrans.SetParent(mGuideModel.transform);
        mShowingTrans.SetAsLastSibling();
        mGuideModel_V.DirpointCenterPoint.SetAsLastSibling();
    }    

    public virtual void HideGuidePoint()
    {
        UI_HideObj(mGuideModel_V.Mask.gameObject);
        UI_HideObj(mGuideModel_V.DirpointCenterPoint.gameObject);
        // Parent is restored before localPosition because the saved local position is relative to
        // that parent.
        mShowingTrans.SetParent(mShowingDefalutParent);
        mShowingTrans.localPosition = mDefalutParentLocalPos;
    }
    public virtual void PlayDirPointAni()
    {
        float mDis1 = 60;
        float mDuriation = 0.5f;
        for (int i = 0; i < mGuideModel_V.DirpointCenterPoint.childCount; i++)
        {
            var mTrans = mGuideModel_V.DirpointCenterPoint.GetChild(i).GetComponent<RectTransform>();
            var mPos = mTrans.anchoredPosition;
            Vector2 mEndPos;
            // Quadrant picks the direction: y > 0 counts as up and x < 0 as left, so an arrow on
            // an axis goes right or down. Example: rest (-20, 30) moves to (-80, 90) in 0.5 s and
            // back.
            if (mTrans.anchoredPosition.y > 0)
            {
                if(mTrans.anchoredPosition.x < 0)
                {
                    mEndPos = mPos + new Vector2(-mDis1, mDis1);
                }
                else
                {
                    mEndPos = mPos + new Vector2( mDis1, mDis1);
                }
            }
            else
            {
                if (mTrans.anchoredPosition.x < 0)
                {
                    mEndPos = mPos + new Vector2(-mDis1, -mDis1);
                }
                else
                {
                    mEndPos = mPos + new Vector2(mDis1, -mDis1);
                }
            }
            Sequence mDotweenSequence = DOTween.Sequence();
            mDotweenSequence.Append(mTrans.DOAnchorPos(mEndPos, mDuriation));
            mDotweenSequence.Append(mTrans.DOAnchorPos(mPos, mDuriation));
            // -1 loops forever; only Destroy stops it.
            mDotweenSequence.SetLoops(-1);
            mAllDoTweenAni.Add(mDotweenSequence);

        }
    }
    public virtual void Destroy() {
        foreach (var item in mAllDoTweenAni)
        {
            item.Kill();
        }
        GameObject.Destroy(mGuideModel);
    }

    private void HideAllDirPoint()
    {
        for (int i = 0; i < mGuideModel_V.DirpointCenterPoint.childCount; i++)
        {
            UI_HideObj(mGuideModel_V.DirpointCenterPoint.GetChild(i).gameObject);
        }
    }



    #region  Ui操作方法
    private void UI_ShowObj(GameObject mObj)
    {
        CanvasGroup mCg = UI_GetCG(mObj);
        mCg.alpha = 1;
        mCg.interactable = true;
        mCg.blocksRaycasts = true;
    }

    private void UI_HideObj(GameObject mobj)
    {
        CanvasGroup mCg = UI_GetCG(mobj);
        mCg.alpha = 0;
        mCg.interactable = false;
        mCg.blocksRaycasts = false;
    }

    /// <summary>
    /// Adds a CanvasGroup when missing, so show and hide work on any object.
    /// </summary>
    private CanvasGroup UI_GetCG(GameObject mobj)
    {
        CanvasGroup mCg = mobj.GetComponent<CanvasGroup>();
        if (mCg == null)
        {
            mCg = mobj.AddComponent<CanvasGroup>();
        }
        return mCg;
    }

    #endregion


}
