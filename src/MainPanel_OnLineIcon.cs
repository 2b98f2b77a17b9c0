/*
 * Opens the online reward panel when clicked, and copies OnLineGetRmbMgr's running-time string
 * into the label until this object is destroyed.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class MainPanel_OnLineIcon : MonoBehaviour
{
	public Button EnterBtn;

	public Text CountTime;

	public void Start()
	{
		EnterBtn.ButtonAddListener(delegate
		{
			UIPanelManager.Instance.PushPanel(PanelType.OnLineGetRmbPanel, false);
		});
		OnLineGetRmbMgr.Instance.RunTimeStr.Subscribe(delegate(string value)
		{
			CountTime.text = value;
		}).AddTo(this);
	}
}
