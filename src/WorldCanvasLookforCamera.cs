/*
 * Keeps a world-space label with text and a face icon over a followed target, placed through the
 * main game's world-to-UI conversion. It scales in and out with tweens and turns itself off if
 * either target is missing.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class WorldCanvasLookforCamera : MonoBehaviour
{
    Transform mLookforObj;
    Transform mFollowObj;
    Text mDirText;
    Image mFaceImage;
    /// <summary>
    /// Raises the label 3 units above the target's converted position.
    /// </summary>
    Vector2 offset = new Vector2(0, 3);
    private void Awake()
    {
        mDirText = transform.Find("Image/Text").GetComponent<Text>();
        mFaceImage = transform.Find("faceIcon").GetComponent<Image>();
    }

    public void SetInfo(Transform lookforTarget,Transform followTarget)
    {
        mLookforObj = lookforTarget;
        mFollowObj = followTarget;
    }

    public void SetDir(string dir, Sprite mFaceSprite)
    {
        mDirText.text = dir;
        mFaceImage.sprite = mFaceSprite;
        mFaceImage.SetNativeSize();
    }
    public void Show()
    {
        transform.localScale = Vector3.zero;
        transform.localPosition = Singlton<MainGame>.Instance.WorldToUGUI(mFollowObj.position);
        transform.DOScale(Vector3.one,0.5f);
    }
    public void Hide(Action aniOncomplete)
    {
        transform.DOScale(Vector3.zero, 0.3f).OnComplete(()=>
        {
           if(aniOncomplete!=null)
           {
                aniOncomplete();
           }
        });
    }
    private void LateUpdate()
    {
        // When either target is null, the object is disabled and no position is updated.
        if (mLookforObj == null || mFollowObj == null)
        {
            if(gameObject.activeSelf)
            gameObject.SetActive(false);
            return;
        }
        Vector2 mPos = Singlton<MainGame>.Instance.WorldToUGUI(mFollowObj.position);
        // Moving halfway to the goal each frame makes it ease in: a 10-unit gap becomes 5, then
        // 2.5.
        transform.localPosition = Vector3.Lerp(transform.localPosition, mPos + offset, 0.5f);

    }
}
