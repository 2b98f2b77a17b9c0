/*
 * Makes sure the saved withdraw dictionary exists and holds one entry for each WithdrawExcelData
 * row, added in table order, then saves it.
 */
using System.Collections.Generic;
using System.Globalization;
using EasyExcelGenerated;

/// <summary>
/// 提现档位配置,按配置表顺序写入本地提现信息
/// </summary>
public class WithdrawRedSchduleConfig
{
    public void Init()
    {
        var mDic = GameDataMgr.Complex.Data.mDic_WithdrawInfoData;
        if (mDic == null)
        {
            mDic = GameDataMgr.Complex.Data.mDic_WithdrawInfoData = new Dictionary<string, WithdrawInfo>();
        }
        foreach (var item in EasyExcelExtension.EffDataMgr.GetList<WithdrawExcelData>())
        {
            // Existing entries keep their withdrawn flag and value; only missing keys are added,
            // with withdrawn false.
            if (!mDic.ContainsKey(item.WithdrawKey))
            {
                // Amounts are parsed with the invariant culture, so the table text needs a dot
                // decimal point; unparsable text throws.
                mDic.Add(item.WithdrawKey, new WithdrawInfo { value = float.Parse(item.withdrawValue, CultureInfo.InvariantCulture) });
            }
        }
        GameDataMgr.Complex.SaveData();
    }
}
