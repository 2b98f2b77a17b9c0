/*
 * Opens the settings panel when the avatar button is clicked, and shows the player's avatar
 * sprite. The sprite is pushed in through a subscription that ends when this component is
 * destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using Tool.Utils.Animation;
public class AvataFarmeUI : MonoBehaviour
{
    public Button AvatarIcon;
    public Image AvatarImage;
    private void Start()
    {
        AvatarIcon.ButtonAddListener(()=> {
            // Clicks are ignored until the guide has moved past the step at which clicking is
            // banned.
            if (GameDataMgr.Simple.Data.GuideNowStep <= Singlton<MainGame>.Instance.GuideStepBeforBanClick)
            {
                return;
            }
            UIPanelManager.Instance.PushPanel(PanelType.SettingPanel, false);
        });
        WechatInfo.UserUrl_sprite.Subscribe(value =>
        {
            // Null sprites are skipped, so the current image stays as it is.
            if (value == null)
                return;
            AvatarImage.sprite = value;
        }).AddTo(this);
    }

    
    
}
