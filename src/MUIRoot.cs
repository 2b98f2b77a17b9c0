using UniRx;
using UnityEngine;

public class MUIRoot : MonoBehaviour
{
    void Start()
    {
        // Caps the frame rate at 60.
        Application.targetFrameRate = 60;
        ESCClick();
    }

    private void ESCClick()
    {
        // Polls every frame while this root lives; the back key pops the top panel, if any, unless it carries LoadScensePanel.
        Observable.EveryUpdate().Where(_ => Input.GetKeyUp(KeyCode.Escape)).Subscribe(_ =>
        {
            //是否为启动界面,如果是,不被退出
            var peekPanel = UIPanelManager.Instance.GetPeekPanel();
            if (peekPanel != null && peekPanel.GetComponent<LoadScensePanel>() == null)
            {
                UIPanelManager.Instance.PopPanel();
            }
        }).AddTo(this);
    }
}
