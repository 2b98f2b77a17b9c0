/*
 * Keeps the UI root across scene loads, registers its Canvas child with the panel manager, and
 * maps each Escape key release to closing the top panel.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = System.Random;

public class MainCanvas : MonoBehaviour
{
    private void Start()
    {
        DontDestroyOnLoad(this);
        UIPanelManager.Instance.mUIFrameCanvas = transform.Find("Canvas");
        //模拟手机返回键监听

        Observable.EveryUpdate().Where(_ => Input.GetKeyUp(KeyCode.Escape)).Subscribe(_ =>
        {
            BasePanel mPeekPanel = UIPanelManager.Instance.GetPeekPanel();
            // Escape is ignored when there is no panel, or when a guide, loading or win panel is
            // on top; a map panel closes through its own handler instead.
            if(mPeekPanel==null|| mPeekPanel.GetComponent<GuidePanel>() != null || mPeekPanel.GetComponent<LoadScensePanel>() != null||mPeekPanel.GetComponent<WinPanel>()!=null) return;
            if (mPeekPanel.GetComponent<MapPanel>() != null)
            {
                mPeekPanel.GetComponent<MapPanel>().CloseBtnClick();
                return;
            }
            UIPanelManager.Instance.PopPanel();
        });
        
    }
}
