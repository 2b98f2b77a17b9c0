/*
 * Fills one withdrawal-record row: SetUIData writes the date, a 12-hour time with a TimeArea
 * label, and the amount with two decimals, while the button only shows a fixed tip.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace Assets.CydaVex.Scripts.UI.UIWithdrawLog
{
    public class WithdrawLogItem : MonoBehaviour
    {
        

        public Text Time;
        public Text Value;
        public Button SkipBtn;

        public void Start()
        {
            SkipBtn.onClick.AddListener(() => 
            {
                ShowPublicTip.Instance.Show("该界面由第三方平台提供,本游戏无法操作");
            });
        }

        public void SetUIData(DateTime pushTime, float withdarwValue)
        {
            // Hours 13–23 lose 12, so 15:05 shows as 03:05; hour 0 stays 00 and hour 12 stays 12.
            int hour = pushTime.Hour < 13 ? pushTime.Hour : pushTime.Hour - 12;
            string hourStr = hour < 10 ? "0" + hour : hour.ToString();

            string minuteStr = pushTime.Minute < 10 ? "0" + pushTime.Minute : pushTime.Minute.ToString();

            // Hours below 12 take TimeArea[0] and the rest take TimeArea[1], so 12:30 shows
            // TimeArea[1] with 12.
            Time.text = string.Format("{0}年{1}月{2}日  {3} {4}:{5}", pushTime.Year, pushTime.Month, pushTime.Day,
                pushTime.Hour < 12 ? TimeArea[0] : TimeArea[1],
                hourStr, minuteStr);
            // "0.00" gives two places, e.g. 0.3 shows as 0.30.
            Value.text = withdarwValue.ToString("0.00");
        }

        public static string[] TimeArea = new string[] { "上午", "下午" };

    }
}
