using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;

public class PhoneItem : MonoBehaviour
{
	public Text dayText;
	public Text numText;
	public Transform isChoose;

	public Transform mask;

	public int index;
	public int num;

	public void RefreshSelf(int i,int num)
	{
		index = i;
		numText.text = $"碎片x{num}";
		dayText.text = $"第{index+1}天";

		if (index == GameDataMgr.Simple.Data.SignDay)
		{
			if (GameDataMgr.SimpleDay.Data.canSign)
			{
				isChoose.gameObject.SetActive(true); 
			}
			else
			{
				isChoose.gameObject.SetActive(false);
			}

			mask.gameObject.SetActive(false);
		}
		else if (index > GameDataMgr.Simple.Data.SignDay)
		{
			isChoose.gameObject.SetActive(false);
			mask.gameObject.SetActive(false);
		}
		else
		{
			isChoose.gameObject.SetActive(false);
			mask.gameObject.SetActive(true);
		}
	}

	void Update()
	{
	}
}
