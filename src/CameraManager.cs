/*
 * Lets the player orbit and zoom a camera around a point captured from target in Awake. Zoom
 * changes the field of view between minFov and maxFov from the scroll wheel or a two-finger pinch,
 * while a one-finger drag turns the camera about the vertical axis through that point; Start
 * applies per-level distance bounds and places the camera inside them. Moves set
 * MainGame.CameraIsMove and can advance guide steps 13 and 14.
 */
using UnityEngine;
using UniRx;
using System;
using DG.Tweening;
using UnityEngine.Rendering;

/// <summary>
/// 镜头的缩放
/// 镜头优化
/// </summary>
public class CameraManager : MonoBehaviour
{
    public Transform target;//对准的物体  
    public float speed;
    /// <summary>
    /// Finger distance from the previous pinch frame, used to turn finger motion into a zoom
    /// amount.
    /// </summary>
    private float Dis;//移动的距离 

    public float MinDis = 70;//镜头最小距离
    public float MaxDis = 150;//镜头最大距离
    public float minFov = 30;
    public float maxFov = 45;
    private float sensitivity=10;
    /// <summary>
    /// While true, each pinch frame re-reads Dis from the current fingers; it is cleared once
    /// fingers move and set again when fewer than two touches remain.
    /// </summary>
    public bool init = true;

    public Vector3 mTargetpointPos;

    Touch touch1;
    Touch touch2;
    Vector3 direction;

    /// <summary>
    /// Field of view at the last press, compared in ZoomInOut to tell whether the zoom changed.
    /// </summary>
    float mCameraFov;
    Camera mCamera;
    Tween tween;
    IDisposable mRoataionObser;

    /// <summary>
    /// Set on press and during a pinch so that the next held frame in Check skips its rotation.
    /// </summary>
    public bool isSkipFrist;

    private static string MouseScrollWheel = "Mouse ScrollWheel";
    public static Vector3 CamerDefaultRotat { get; private set; } = new Vector3(-10, 15, 0);//默认的旋转角度;


    void Awake()
    {
        if (target != null)
        {
            mTargetpointPos = target.position;
        }
        mCamera = GetComponent<Camera>();
        mCamera.fieldOfView = 45;
    }


    void Start()
    {
        int mLevel = Singlton<MainGame>.Instance.MakingLevel.Value;
        // Distance bounds come from the grade table. Levels outside 1 to 31 have no entry there,
        // so info is null for them and the serialized bounds stay.
        CamerGradsInfo info = CameraGradsSetting.ICamerGrads.CameraGrads(mLevel);
        if (info != null)
        {
            MinDis = info.Min;
            MaxDis = info.Max;
        }

        // A small forward step followed by the distance clamp in MoveCamera, which puts the camera
        // inside the level's bounds.
        MoveCamera(10);


        GameObject directionalLight = GameObject.Find("Directional Light");
        if (directionalLight != null)
        {
            Light light = directionalLight.GetComponent<Light>();
            if (light != null)
            {
                light.shadowResolution = LightShadowResolution.Medium;
            }
        }

        transform.GetComponent<Camera>().renderingPath = RenderingPath.Forward;
        transform.parent.rotation = Quaternion.Euler(CamerDefaultRotat);
        Singlton<MainGame>.Instance.MainCameraIsAutoRotation.Subscribe(value => {
            if (value)
            ActiveAutoRotation();
            else
            {
                CloseRotation();
            }
        }).AddTo(this);
    }



    void camerazoom()
    {

        //pc端 办公室测试用
        if (Input.GetAxis(MouseScrollWheel) > 0)
        {
            ZoomInOut(-0.5f);
            if (GameDataMgr.Simple.Data.GuideNowStep == 13)
                Singlton<GuideMgr>.Instance.AddStep();
        }
        if (Input.GetAxis(MouseScrollWheel) < 0)
        {
            ZoomInOut(0.5f);
            if (GameDataMgr.Simple.Data.GuideNowStep == 13)
                Singlton<GuideMgr>.Instance.AddStep();
        }

        // 多点触摸
        if (Input.touchCount > 1)
        {
            touch1 = Input.touches[0];
            touch2 = Input.touches[1];
            if (init)
            {
                Dis = Vector2.Distance(touch1.position, touch2.position);
            }
            if (touch1.phase == TouchPhase.Began || touch2.phase == TouchPhase.Began)
            {
                Dis = Vector2.Distance(touch1.position, touch2.position);
            }

            isSkipFrist = true;

            if (touch1.phase == TouchPhase.Moved || touch2.phase == TouchPhase.Moved)
            {
                init = false;
                float tempZoropSpeed = 0f;
                float tempDis = Vector2.Distance(touch1.position, touch2.position);
                // Fingers moving apart give a negative value and narrow the view; e.g. a gap
                // growing by 200 px gives -0.2, which ZoomInOut turns into -2 degrees.
                tempZoropSpeed = Dis - tempDis;
                Dis = tempDis;
                tempZoropSpeed *= 0.001f;

                // The clamp to plus or minus 1 caps one frame's change at 10 degrees.
                if (tempZoropSpeed >= 1)
                    tempZoropSpeed = 1;
                else if (tempZoropSpeed <= -1)
                    tempZoropSpeed = -1;
                ZoomInOut(tempZoropSpeed);
            }
        }
        else  //单点触控移动触屏 
        {
            init = true;
            Check();
        }

    }

    /// <param name="speed">缩放速度</param>
    void ZoomInOut(float speed)
    {
        float fovFov = mCamera.fieldOfView;
        // 改变相机FOV的值 透视投影三要素:视野，Aspect，远近平面。
        fovFov += (speed * sensitivity);
        mCamera.fieldOfView = fovFov;
        // 将相机的FOV限制在min与max之间。
        float fov = mCamera.fieldOfView;

        // e.g. 32 with a scroll step of -0.5 gives 27, which is raised to 30.
        if (fov < minFov)
            mCamera.fieldOfView = minFov;
        else if (fov > maxFov)
            mCamera.fieldOfView = maxFov;

        if (GameDataMgr.Simple.Data.GuideNowStep == 13)
            Singlton<GuideMgr>.Instance.AddStep();

        // Compares against the value stored on the last press, so any zoom since then counts as
        // camera movement.
        if (mCameraFov != mCamera.fieldOfView)
        {
            Singlton<MainGame>.Instance.CameraIsMove = true;
        }
    }

    #region 设计有问题 改由挂载target跟随
    public void MoveCamera(float speed)
    {
        // The direction is taken before the step, so the clamp below pulls the camera back along
        // its old line from the point.
        direction = (transform.position - mTargetpointPos).normalized;//获得摄像机到指定物体的向量
        transform.Translate(Vector3.forward * speed * Time.deltaTime);

        //目标物体和相机的距离
        float dis = Vector3.Distance(mTargetpointPos, transform.position);
        // && binds tighter than ||: the camera is put at MinDis when nearer than MinDis, or
        // farther than MinDis but below the point; e.g. 60 units away with MinDis 70 moves it out
        // to 70.
        if (dis < MinDis || dis > MinDis && transform.position.y < mTargetpointPos.y)
        {
            transform.position = direction * MinDis + mTargetpointPos;//将相机假置到运行轨迹最大最小距离范围内
        }
        else if (dis > MaxDis)
        { //如果相机和目标物体的超过最大距离
            transform.position = direction * MaxDis + mTargetpointPos;
        }  
    }

    public void Update()
    {
        if (!Singlton<MainGame>.Instance.IsCanControlCamera)
            return;
        if (Input.GetMouseButtonDown(0))
        {
            mCameraFov = mCamera.fieldOfView;
        }
        // In the Windows editor input is always handled; elsewhere only while a button with one of
        // the two names below is the selected UI object.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            camerazoom();
        }
        else
        {
            if (Input.GetMouseButton(0))
            {
                if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null)
                {
                    if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name == ClickSpeedUpNnme || UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name == ClickGuideNmae)
                        camerazoom();
                }
            }
        }
    }
    #endregion



    private static string ClickSpeedUpNnme = "ClickSpeedUp";
    private static string ClickGuideNmae = "NextBtn";
    public void ActiveAutoRotation()
    {

        float mStartValue = 0.1f;


        // Every 0.01 s the camera turns 0.1 degrees, nominally 10 degrees a second.
        mRoataionObser = Observable.Interval(TimeSpan.FromSeconds(0.01f)).Subscribe(_ => {
            transform.RotateAround(mTargetpointPos, Vector3.up, mStartValue);
        }).AddTo(this);
    }

    public void CloseRotation()
    {
        if (tween != null)
        tween.Kill();
        if (mRoataionObser != null)
        {
            mRoataionObser.Dispose();
        }
    }

   
    Vector3 UpPos;
    void Check()
    {
        if (Input.GetMouseButtonDown(0))
        {
                isSkipFrist = true;
                UpPos = this.transform.position;
        }    
        if (Input.GetMouseButtonUp(0))
        {
            isSkipFrist = false;
            // Releasing after moving the camera completes guide step 14.
            if (GameDataMgr.Simple != null && GameDataMgr.Simple.Data.GuideNowStep == 14 && Singlton<MainGame>.Instance.CameraIsMove)
            {
                Singlton<GuideMgr>.Instance.AddStep();
            }
        }
        if (Input.GetMouseButton(0))
        {
            // The held frame right after a press or pinch is skipped, since GetMouseButton is also
            // true on the frame of the press.
            if (isSkipFrist)
            {
                isSkipFrist = false;
                return;
            }
            float move = Input.GetAxis("Mouse X");
            // The horizontal mouse axis is used directly as degrees of turn about the vertical
            // axis.
            transform.RotateAround(mTargetpointPos, Vector3.up, move);
            if (Vector3.Distance(UpPos, transform.position)>0.1f)
            {
                Singlton<MainGame>.Instance.CameraIsMove = true;
            }
        }
    }
}
