/*
 * A 2D homing projectile. Each frame, until it explodes, Update ages it, turns it to face Target,
 * speeds it up toward MaxSpeed and moves it along its local right axis. When the elapsed time
 * passes LifeTime, it sets its exploded flag, calls the overridable Explode hook and stops
 * updating until ReInit resets the timer and the flag.
 */
using DG.Tweening;
using UnityEngine;

public class Misslie2D : MonoBehaviour
{
    [Header("当前运行的速度")]
    public float RuningSpeed;
    [Header("加速度")]
    public float AddSpeed = 100;
    [Header("最高速度")]
    public float MaxSpeed = 500;
    [Header("生命周期")]
    public float LifeTime = 6;
    [Header("目标")]
    public Transform Target;
    private float mRunTime;
    private bool IsExplode;

    #region Unity回调
    void Update()
    {
        if (IsExplode)
        {
            return;
        }
        LifeCount();
        // Target is read every frame, so it must be assigned before the component starts updating.
        AngleControl(Target.position);
        SpeedControl();
        MoveControl();
    }

    #endregion
    #region 生命周期
    void LifeCount()
    {
        this.mRunTime += Time.deltaTime;
        if (mRunTime > LifeTime)
        {
            IsExplode = true;
            this.Explode();
        }
    }

    public void ReInit()
    {
        IsExplode = false;
        mRunTime = 0;
    }

    #endregion

    #region 方向控制
    void AngleControl(Vector2 targetPos)
    {
        Vector2 pointA = targetPos;
        Debug.DrawLine(transform.position, pointA, Color.green);
        Vector2 pointB = transform.position;
        Quaternion mQ = Quaternion.LookRotation(pointA - pointB);
        Vector3 mV3 = mQ.eulerAngles;

        // The yaw is 90 when the target lies toward +x and 270 toward -x. The pitch is mapped to a
        // z angle so that transform.right points at the target, with 180 added for the -x side.
        if (mV3.y - 90 < 0.1f)
        {
            transform.DORotate(new Vector3(0, 0, mV3.x * -1), 0);
        }
        else
        {
            transform.DORotate(new Vector3(0, 0, mV3.x + 180), 0);
        }
    }
    #endregion

    #region 速度控制
    void SpeedControl()
    {
        if (RuningSpeed < MaxSpeed)
        {
            // Speed grows by AddSpeed per second. Because the check runs before the add, the last
            // step can push the speed slightly past MaxSpeed.
            this.RuningSpeed += Time.deltaTime * AddSpeed;
        }
    }
    #endregion

    #region 移动控制
    void MoveControl()
    {
        transform.position += transform.right * RuningSpeed * Time.deltaTime;
    }
    #endregion

    /// <summary>
    /// 子类去实现派发事件
    /// </summary>
    protected virtual void Explode()
    {
        
    }
}
