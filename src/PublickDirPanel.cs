using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UniRx;
using DG.Tweening;

public class PublickDirPanel : BasePanel
{
	public Text PanelNameText; 
	public Text TipDirText;
	public Text DirText;
	public Button CloseBtn;
	public Button KnowBtn;
	public Button VideoBtn;

    #region Test
    [Serializable]
    public class Data
    {
        public string PanelName;
        public string TipDir;
        public string[] Dirs;
        public ClickBtnType ClickBtnType;
        public Action<ClickBtnType> ClickBtnAction;

        public Data(string mname,string mdir,string [] mdirs)
		{
			this.PanelName = mname;
			this.TipDir = mdir;
			this.Dirs = mdirs;
			this.ClickBtnType = ClickBtnType.KnowBtn;
		}

		public Data(string mname, string mdir, string[] mdirs,ClickBtnType mClickBtnType,Action<ClickBtnType> mCLickBtnAction)
		{
			this.PanelName = mname;
			this.TipDir = mdir;
			this.Dirs = mdirs;
			this.ClickBtnType = mClickBtnType;
			this.ClickBtnAction = mCLickBtnAction;
		}
    }
	public enum ClickBtnType
	{
		No,
		KnowBtn,
		VideoBtn,
	}
    #endregion

    Data mPanelData;

	List<GameObject> mCreatDirText = new List<GameObject>(20);
	public override void OnEnter(System.Object data)
	{
		base.OnEnter(data);
		if (data == null)
		{
			IDebug.LogError("传入数据为空");
        }
		mPanelData = (Data)data;
		PanelUpdate();
	}

	void Start()
	{
		KnowBtn.ButtonAddListener(() =>
		{
			UIPanelManager.Instance.PopPanel();
		});
		VideoBtn.ButtonAddListener(() =>
		{
			if (mPanelData != null && mPanelData.ClickBtnAction != null)
			{
				mPanelData.ClickBtnAction(ClickBtnType.VideoBtn);
			}
		});
		CloseBtn.ButtonAddListener(() =>
		{
			UIPanelManager.Instance.PopPanel();
		});
	}

	void PanelUpdate()
	{
		PanelNameText.text = mPanelData.PanelName;
        TipDirText.text = mPanelData.TipDir;

		int mLenth = mPanelData.Dirs.Length;



		DirText.text = mPanelData.Dirs[0];
		var mDir = DirText.transform.parent;
        for (int i = 0; i < mDir.childCount; i++)
        {
			mDir.GetChild(i).gameObject.SetActive(false);
		}

        for (int i = 0; i < mLenth; i++)
        {
			if (i < mDir.childCount)
			{
				mDir.GetChild(i).gameObject.SetActive(true);
				mDir.GetChild(i).GetComponent<Text>().text = mPanelData.Dirs[i];
            }
			else
			{
				var temp = GameObject.Instantiate(DirText, mDir, false);
				temp.text = mPanelData.Dirs[i];
				mCreatDirText.Add(temp.gameObject);
			}
		}

		UIExtension.HideCanvasGroup(KnowBtn.transform);
		UIExtension.HideCanvasGroup(VideoBtn.transform);
		switch (mPanelData.ClickBtnType)
		{
			case ClickBtnType.KnowBtn:
				UIExtension.ShowCanvasGroup(KnowBtn.transform);
				break;
			case ClickBtnType.VideoBtn:
				UIExtension.ShowCanvasGroup(VideoBtn.transform);
				break;
		}
    }

	public override void OnExit()
	{
		base.OnExit();
	}

	static void Test()
	{
		Observable.EveryUpdate().Where(_ => Input.GetKeyUp(KeyCode.W)).Subscribe(_ =>
		{
			Data mData = new Data("提现规则", "一下是提现具体要求", new string[]
			{
			"1.每次只能提现一次",
			"2.提现前需要先登录微信",
			"3.提现金额真实有效",
			"4.一切解释权归星河游戏所有",
			"5.不知道该说些什么,总之,随便提,能提到1块钱算我输,我就不行你们这么强,还有,就算最后达到一百了,也不一定有用,因为我们也没钱,所以只能坑你们的,哈哈",
			});
			UIPanelManager.Instance.PushPanel(PanelType.PublickDirPanel, mData);
		});
	}

}
