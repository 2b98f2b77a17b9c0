/*
 * Shows one reward passed in as AwardData. The close, "know" and ad buttons all route through that
 * data's callback if there is one; otherwise closing just pops the panel. The particle effect is
 * on while the panel is on top and off when it is paused or exited.
 */
using Tool.Utils.Animation;
using UnityEngine;
using UnityEngine.UI;

public class AwardPanel : BasePanel
{
    public Text propText;
    public Image propImg;
    public Button closeBtn;
    public Button knowBtn;
    public Button adGetBtn;
    public Transform zsParent;
    public GameObject Effect;
    /// <summary>
    /// One-shot switch: setting it false hides the ad icon for the next entry only, because OnEnter
    /// sets it back to true.
    /// </summary>
    public static bool IsShowAdIcon = true;
    public Transform ADIcon;
    private AwardData awardData;
    protected override void MAwake()
    {
        base.MAwake();
    }
    private void Start()
    {
        AnimationOnScripts.PlayAni_Huxi(knowBtn.transform, Vector3.one, 1f);
        AnimationOnScripts.PlayAni_Huxi(adGetBtn.transform, Vector3.one, 1f);
        // With no callback, close simply pops the panel; with one, closing is left to the
        // callback.
        closeBtn.ButtonAddListener(() => { if(awardData.mClickAction!=null) { awardData.mClickAction(AwardData.ClickType.CloseBtn); } else { UIPanelManager.Instance.PopPanel(); } });
        knowBtn.ButtonAddListener(() => {
            // The "know" button reuses the close button's handler instead of keeping its own copy.
            closeBtn.onClick.Invoke();
        });

    }

    public override void OnEnter(object obj)
    {
        base.OnEnter(obj);
        // The decoration parent and ad button start hidden and are only shown below when a
        // callback exists.
        zsParent.HideCanvasGroup();
        adGetBtn.transform.HideCanvasGroup();
        awardData = (AwardData)obj;
        propText.text = awardData.rewardName;
        propImg.sprite = awardData.rewardSprite;
        propImg.SetNativeSize();
        if (awardData.mClickAction!=null)
        {
            zsParent.ShowCanvasGroup();
            adGetBtn.transform.ShowCanvasGroup();
            // Old listeners are removed first, so a reused panel does not call earlier rewards'
            // callbacks.
            adGetBtn.onClick.RemoveAllListeners();
            adGetBtn.onClick.AddListener(() => { awardData.mClickAction.Invoke(AwardData.ClickType.adGetBtn); });
        }

        Effect.gameObject.SetActive(true);
        if (!IsShowAdIcon)
        {
            ADIcon.HideCanvasGroup();
            IsShowAdIcon = true;
        }else
        {
            ADIcon.ShowCanvasGroup();
        }
        

    }

    public override void OnPause()
    {
        base.OnPause();
        Effect.gameObject.SetActive(false);
    }

    public override void OnSume()
    {
        base.OnSume();
        Effect.gameObject.SetActive(true);
    }

    public override void OnExit()
    {
        base.OnExit();
        Effect.gameObject.SetActive(false);
    }

    public override void OnQuickExit()
    {
        base.OnQuickExit();
        Effect.gameObject.SetActive(false);
    }
}
