/*
 * Lists a set of text rows, one per entry in Data.Dic_dirInfo, each with a child "Btn" button that
 * runs the entry's action. Rows are pooled: GetTextTrans takes an inactive row from mList_CreatObj
 * or instantiates TextPrefab under its parent, and RecycleText deactivates a row and returns it.
 * OnEnter shows the panel and builds rows, and OnExit hides it and returns every child of the
 * parent to the pool. Awake must run first, since it sets the parent both methods use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UIPanel_WithdrawConditionSkip : MonoBehaviour
{
    #region 数据
    /// <summary>
    /// 自定义数据
    /// </summary>
    public class Data
    {
        /// <summary>
        /// Row texts are the keys, so two entries can never have the same text.
        /// </summary>
        public Dictionary<string, BtnData> Dic_dirInfo = new Dictionary<string, BtnData>(10);

        public Data()
        {
        }
    }
    public class BtnData
    {
        /// <summary>
        /// Only decides whether the row's button is shown; a hidden button still keeps its
        /// listener.
        /// </summary>
        public bool IsCanClick;
        public Action BtnClickLogic;
        public BtnData(bool mIsCanClick, Action mBtnClicklogic)
        {
            this.IsCanClick = mIsCanClick;
            this.BtnClickLogic = mBtnClicklogic;
        }
    }
    #endregion
    #region Public Field

    public GameObject TextPrefab;
    public Button CloseBtn;

    #endregion

    #region Private Field
    private Data mData;
    /// <summary>
    /// Pool of inactive rows: GetTextTrans takes from the front, RecycleText appends.
    /// </summary>
    private List<GameObject> mList_CreatObj = new List<GameObject>(10);
    private Transform mParent;
    #endregion

    public void OnEnter(object data)
    {
        UIExtension.ShowCanvasGroup(this.transform);
        // The cast throws if data is some other type; null simply builds no rows.
        mData = (Data)data;
        if (mData != null && mData.Dic_dirInfo != null)
        {
            string btnDirPath = "Btn";
            foreach (var item in mData.Dic_dirInfo)
            {
                Debug.Log(item.Key);
                Transform textTrans = GetTextTrans().transform;
                textTrans.GetComponent<Text>().text = item.Key;
                Button btn = textTrans.Find(btnDirPath).GetComponent<Button>();
                // A pooled row keeps the listener from its last use; without clearing, one click
                // would also run earlier actions.
                btn.onClick.RemoveAllListeners();
                if (item.Value.IsCanClick)
                {
                    UIExtension.ShowCanvasGroup(btn.transform);
                }
                else
                {
                    UIExtension.HideCanvasGroup(btn.transform);
                }
                btn.ButtonAddListener(() =>
                {
                    if (item.Value != null && item.Value.BtnClickLogic != null)
                    {
                        item.Value.BtnClickLogic();
                    }
                });
            }
        }
    }


    void Awake()
    {
        mParent = TextPrefab.transform.parent;
    }

    void Start()
    {
        CloseBtn.ButtonAddListener(() =>
        {
            OnExit();
        });
    }
    public void OnExit()
    {
        UIExtension.HideCanvasGroup(this.transform);
        // Also visits rows already pooled, which RecycleText skips through its Contains check.
        for (int i = 0; i < mParent.childCount; i++)
        {
            RecycleText(mParent.GetChild(i).gameObject);
        }
    }

    public GameObject GetTextTrans()
    {
        if (mList_CreatObj.Count == 0)
        {
            mList_CreatObj.Add(Instantiate(TextPrefab, mParent, false));
        }
        GameObject mObj = mList_CreatObj[0];
        mList_CreatObj.Remove(mObj);
        mObj.SetActive(true);
        return mObj;
    }

    public void RecycleText(GameObject mObj)
    {
        // Keeps a row from being pooled twice, which would let GetTextTrans hand the same row out
        // twice.
        if (mList_CreatObj.Contains(mObj))
        {
            return;
        }
        mList_CreatObj.Add(mObj);
        mObj.SetActive(false);
    }
}
