/*
 * Behaviour added to a dropped reward object: it keeps its world UI image turned toward the
 * camera, runs a click callback once, and removes itself when the build completes. A 0.1 second
 * poll turns the image and reports angle changes through mCamerPos. Each change resets the timer
 * that Update uses to tilt the image after camerPosT seconds without change.
 */
using UnityEngine;
using UniRx;
using System;
using DG.Tweening;
/// <summary>
/// 掉落的物品item
/// </summary>
public class GamePropDropItem : MonoBehaviour
{

    Transform mUIBG;
    Camera mTargetCamera;
    private System.Action mBeClickAction;
    const float CheckTimeDis = 0.1f;
    public float camerPosT = 3.0f;
    public void Init(System.Action beClickAction) {
        mBeClickAction = beClickAction;
    }

    ReactiveProperty<Vector3> mCamerPos = new ReactiveProperty<Vector3>();
    public Vector3 lastPos;  //记录上次的位置信息
    public float mTimes;

    public void OnMouseUp() {
        //如果当前是主界面，相机可以点击拿取
        if (UIPanelManager.Instance.GetPeekPanel().GetComponent<MainPanel>() == null)
        {
            return;
        }
        if (mBeClickAction != null) {
            mBeClickAction();
            // Cleared after the first call, so repeated clicks cannot grant the reward twice.
            mBeClickAction = null;
        }
    }

    void Start()
    {
        if (mTargetCamera == null) mTargetCamera = Camera.main;
        if (mUIBG == null) mUIBG = transform.Find("WorldCanvas/parent/Image");
        Observable.Interval(System.TimeSpan.FromSeconds(CheckTimeDis)).Subscribe(_ =>
        {
            if (mUIBG != null) {
                mUIBG.LookAt(-mTargetCamera.transform.position);
                if (lastPos != mUIBG.eulerAngles)
                {
                    lastPos = mUIBG.transform.eulerAngles;
                    mCamerPos.Value = mUIBG.eulerAngles;
                }
            }
        }).AddTo(this);

        mCamerPos.Subscribe(_ => {
            mTimes = 0;
        });

        // 当游戏建造完成时，金币消失
        MainGame.Instance.IsCompleteBuild.Subscribe(value => 
        {
            if (value)
            {
                DestroyThis();
            }
        }).AddTo(this);
    }

    public void Update()
    {
   
        mTimes= mTimes+Time.deltaTime;
        if (mTimes< camerPosT)
        {
            return;
        }
        // Sets only the z angle to 30, keeping x and y from the last look-at.
        mUIBG.eulerAngles = new Vector3(mUIBG.eulerAngles.x , mUIBG.eulerAngles.y, 30);
        mTimes = 0;
    }

    void UILookforCamera()
    {
        if (mUIBG == null) return;
        mUIBG.LookAt(-mTargetCamera.transform.position);
    }


    public void DestroyThis() {
        try
        {
            if (gameObject == null) {
                return;
            }
            // Shrinks to nothing over 0.2 seconds before destroying, so the object disappears
            // visibly.
            transform.DOScale(Vector3.zero, 0.2f).OnComplete(() =>
            {
                GameObject.Destroy(gameObject);
            });
        }
        catch (Exception ex)
        {
            IDebug.Log("try异常");
        }

    }

}
