/*
 * Shows the withdrawal log from WithdrawLogData.List_log as rows under Content. Start wires the
 * close button to pop the panel and the other button to show a tip, and fills the ID text from a
 * constant. OnEnter rebuilds the rows each time the panel opens. Existing children of Content are
 * reused in order and refilled. Extra entries get new copies of the Item template, and children
 * beyond the list length are hidden.
 */
using static EasyExcelExtension;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.CydaVex.Scripts.UI.UIWithdrawLog
{
    public class WithdrawLogPanel : BasePanel
    {

        public Transform Item;
        public Button CloseBtn;
        public Transform Content;
        public Button DownAreBtn;
        public Text ID;

        public const string IDStr = "12345678";

        public override void OnEnter()
        {
            base.OnEnter();
            RefreshUI();
        }

        private void Start()
        {
            CloseBtn.ButtonAddListener(() => {
                UIPanelManager.Instance.PopPanel();
            });

            DownAreBtn.ButtonAddListener(() => {
                ShowPublicTip.Instance.Show("该界面由第三方平台提供,本游戏无法操作");
            });
            ID.text = IDStr;
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        void RefreshUI()
        {
            List<WithdrawLogData.Info> list = WithdrawLogData.List_log;
            foreach (var item in list)
            {
                Debug.LogError($"提现记录:{item.PushTime}:{item.Value}");
            }
            int index = 0;

            for (int i = 0; i < list.Count; i++)
            {
                index = i;
                // Reuses the child at the same position when there is one. Otherwise trans is null
                // and the else branch creates the row.
                Transform trans = index < Content.childCount ? Content.GetChild(index) : null;
                if(trans != null)
                {
                    var data = list[i];
                    if (!trans.gameObject.activeSelf)
                        trans.gameObject.SetActive(true);
                    trans.GetComponent<WithdrawLogItem>().SetUIData(data.PushTime, data.Value);
                }
                else
                {
                    var data = list[i];
                    // The new row becomes the last child, so its position equals i and the next
                    // refresh reuses it.
                    trans = Instantiate(Item, Content);
                    trans.GetComponent<WithdrawLogItem>().SetUIData(data.PushTime, data.Value);
                }
            }
            // Hiding starts just after the last filled row. For example, 3 entries and 5 children
            // give index 3, so children 3 and 4 are hidden. An empty list hides every child.
            if (list.Count == 0)
                index = 0;
            else
                index = Mathf.Clamp(list.Count, 0, Content.childCount);

            for (int i = index; i < Content.childCount; i++)
            {
                Content.GetChild(i).gameObject.SetActive(false);
            }
        }


    }
}
