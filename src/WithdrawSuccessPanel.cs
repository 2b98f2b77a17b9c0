/*
 * Confirms a payout. The caller sets the static ShowValue before pushing this panel, and OnEnter
 * shows it with two decimals, so 0.3 appears as 0.30; any of its close buttons pops it.
 */
using UnityEngine;
using UnityEngine.UI;

public class WithdrawSuccessPanel : BasePanel
{
    public static float ShowValue { get; set; }
    public Text RewardValue;

    public Button[] CloseBtn;

    private void Start()
    {
        foreach (var item in CloseBtn)
        {
            item.ButtonAddListener(delegate
            {
                UIPanelManager.Instance.PopPanel();
            });
        }
    }

    public override void OnEnter()
    {
        base.OnEnter();
        RewardValue.text = ShowValue.ToString("0.00");
    }
}
