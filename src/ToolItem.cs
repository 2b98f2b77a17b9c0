/*
 * Drives one entry in the tool list, whose state comes from comparing nowIndex with lockNum: lower
 * indices show the unlocked label, the equal index shows the current-level label and cannot be
 * chosen, and higher indices show the lock overlay with the use button hidden. The tool in use is
 * index WorkerOnceBricks - 1, and BuildScene.useBtn carries that index to every item; SetChoose
 * writes it and each item's subscription re-applies its own lock state.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class ToolItem : MonoBehaviour
{
    public BuildToolPanel toolPanel;
    public Button useBtn;
    public int nowIndex;
    public Transform noLock;
    public Text descriptionText;
    public Toggle isChoose;

    private void Awake()
    {
    
        // Runs for every published index except this item's own, so the item that just called
        // SetChoose keeps its in-use label.
        BuildScene.useBtn.Subscribe(vaule =>
        {
            if (nowIndex != vaule)
            {
                // e.g. with lockNum 2, item 1 gets the unlocked label, item 2 the current-level
                // label with its choose toggle disabled, and item 3 the locked state.
                if (nowIndex <= GameDataMgr.Simple.Data.lockNum)
                {
                    transform.GetComponent<Toggle>().enabled = true;
                    noLock.gameObject.SetActive(false);
                    if (nowIndex == GameDataMgr.Simple.Data.lockNum)
                    {
                        descriptionText.text = "<color=#5983aa>锻造中</color>";
                        isChoose.enabled = false;
                    }
                    if (nowIndex < GameDataMgr.Simple.Data.lockNum)
                    {
                        descriptionText.text = "<color=#5983aa>已解锁</color>";
                    }
                }
                else
                {
                    descriptionText.text = "<color=#828282>待解锁</color>";
                    noLock.gameObject.SetActive(true);
                    useBtn.gameObject.SetActive(false);
                    transform.GetComponent<Toggle>().enabled = false;
                }
            }

        }).AddTo(this);
        
        // GetComponentInChildren searches this object itself first, so this can be the same Toggle
        // that the lock code enables and disables.
        isChoose = transform.GetComponentInChildren<Toggle>();    
       
        isChoose.onValueChanged.AddListener((bool isChoose) =>
        {
            
            useBtn.gameObject.SetActive(isChoose);
            // The use button is never offered for the item already in use.
            if (BuildScene.useBtn.Value == nowIndex)
            {
                useBtn.gameObject.SetActive(false);
            }
            // The lock state is rewritten only for items that are not the current WorkerOnceBricks
            // choice, leaving the in-use label intact.
            if (GameDataMgr.Simple.Data.WorkerOnceBricks != nowIndex + 1 )
            {
                if (nowIndex <= GameDataMgr.Simple.Data.lockNum)
                {
                    noLock.gameObject.SetActive(false);
                    transform.GetComponent<Toggle>().enabled = true;
                    if (nowIndex == GameDataMgr.Simple.Data.lockNum)
                    {
                        descriptionText.text = "<color=#5983aa>锻造中</color>";
                    }
                    if (nowIndex < GameDataMgr.Simple.Data.lockNum)
                    {
                        descriptionText.text = "<color=#5983aa>已解锁</color>";
                    }
                }
                else
                {
                    descriptionText.text = "<color=#828282>待解锁</color>";
                    noLock.gameObject.SetActive(true);
                    useBtn.gameObject.SetActive(false);
                    transform.GetComponent<Toggle>().enabled = false;
                }
               
            }
            if (!isChoose &&GameDataMgr.Simple.Data.WorkerOnceBricks != nowIndex+1 && nowIndex < GameDataMgr.Simple.Data.lockNum)
            {
                descriptionText.text = "<color=#5983aa>已解锁</color>";
            }
        });
        useBtn.ButtonAddListener(SetChoose);
        useBtn.gameObject.SetActive(false);
    }

    public void SetChoose()
    {
        useBtn.gameObject.SetActive(false);
        // nowIndex is zero-based while WorkerOnceBricks is one higher: item 0 sets 1.
        Singlton<MainGame>.Instance.UpdateWorkerOnceMoveBricks(nowIndex+1);
        descriptionText.text = "<color=#5983aa>使用中</color>";
            BuildScene.useBtn.Value = nowIndex;
        
    }

    public void UpdateTool(int i)
    {
        nowIndex = i;
        isChoose.enabled = true;
        if (i <= GameDataMgr.Simple.Data.lockNum)
        {
            noLock.gameObject.SetActive(false);
            transform.GetComponent<Toggle>().enabled = true;
            if (i == GameDataMgr.Simple.Data.lockNum)
            {
                descriptionText.text = "<color=#5983aa>锻造中</color>";
                isChoose.enabled = false;
            }
            if ( i < GameDataMgr.Simple.Data.lockNum)
            {
                descriptionText.text = "<color=#5983aa>已解锁</color>";
            }
        }
        else
        {
            descriptionText.text = "<color=#828282>待解锁</color>";
            noLock.gameObject.SetActive(true);
            useBtn.gameObject.SetActive(false);
            transform.GetComponent<Toggle>().enabled = false;
        }

        // Setting isOn runs the onValueChanged listener when the toggle was off, and SetChoose
        // then marks this item as in use and publishes its index.
        if (GameDataMgr.Simple.Data.WorkerOnceBricks == nowIndex+1)
        {
            isChoose.isOn = true;
            SetChoose();
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
