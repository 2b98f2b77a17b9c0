/*
 * Base component for one withdraw amount button. Clicking it makes it the manager's ChangeBtn.
 * Every button subscribes to ChangeBtn and runs ChangeThis when it is the selection and
 * NoChangeThis otherwise. WithdrawBtnInfoMgr calls UpdateUnlockState to lock later tiers.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public enum WithdrawBtnConditionState
{
    Complete,
    //未达成,达成进度xx%
    Notachieved,
}

/// <summary>
/// 提现金额相关脚本
/// </summary>
[RequireComponent(typeof(Button))]
public class WithdrawBtnInfoBase : MonoBehaviour
{

    /// <summary>
    /// Index 0 means the click check below never blocks this button.
    /// </summary>
    [Header("提现顺序,设置为0,即不参与排序")]
    public int WithdrawIndex = 0;

    [Header("提现key")]
    public string mWithdrawKey;

    [Header("提现金额")]
    public float Value;
   

    public WithdrawBtnConditionState State { get;private set; }

    private Button mBtn;
    private Text mText;

    /// <summary>
    /// Starts false, so a button with an index above 0 refuses clicks until CheckBtnState unlocks
    /// it.
    /// </summary>
    private bool mIsUnlock = false;

    void Awake()
    {
        UpdateConditionState();

        mBtn = transform.GetComponent<Button>();
        // Needs a child named Text with a Text component, or this throws.
        mText = transform.Find("Text").GetComponent<Text>();
        mText.text = string.Format("{0}元", Value);
        
    }

    void Start()
    {
        mBtn.ButtonAddListener(() => {

            if (!mIsUnlock && WithdrawIndex > 0)
            {
                IDebug.Print("请先完成上阶段提现");
                return;
            }

            UpdateConditionState();
            // Selecting the same button again sends no notification, because ReactiveProperty
            // skips a value equal to the current one.
            Singlton<WithdrawBtnInfoMgr>.Instance.ChangeBtn.Value = this;

        });

        //点击回调
        Singlton<WithdrawBtnInfoMgr>.Instance.ChangeBtn.Subscribe(value => {

            if (value== this)
            {
                ChangeThis();
                return;
            }
            NoChangeThis();

        }).AddTo(this);


        // Registration happens in Start, so CheckBtnState only sees buttons whose Start has
        // already run.
        Singlton<WithdrawBtnInfoMgr>.Instance.AddWithdrawBtnInfo(this);
    }

    /// <summary>
    /// 当按钮外典型条件变化时,调用
    /// </summary>
    public virtual void UpdateConditionState()
    { }

    /// <summary>
    /// 当点击时按钮发生变化
    /// </summary>
    public virtual void ChangeThis()
    { }

    /// <summary>
    ///当点击时按钮不发生变化
    /// </summary>
    public virtual void NoChangeThis()
    { }


    /// <summary>
    /// 更新是否解锁
    /// </summary>
    /// <param name="isUnlock"></param>
    public virtual void UpdateUnlockState(bool isUnlock)
    {
        mIsUnlock = isUnlock;
    }
}
