/*
 * Maps amounts to withdrawal keys and reads or writes the withdrawn flag in GameDataMgr.Complex's
 * withdraw dictionary. Stage keys come from the WithdrawExcelData table by matching amount; common
 * keys are built from the amount itself. Remains looks only at stage keys, giving 1 before that
 * tier is withdrawn and 0 after.
 */
using System.Collections.Generic;
using System.Globalization;
using EasyExcelGenerated;

/// <summary>
/// 提现面板数据:档位key与提现记录(存于Complex)
/// </summary>
public class WithdrawPanel_Data
{
    /// <summary>
    /// 普通档位key
    /// </summary>
    public string GetCommonWithdrawKey(float value)
    {
        // Float-to-string follows the current culture, so 0.5 gives common_0.5 or common_0,5
        // depending on it.
        return "common_" + value;
    }

    /// <summary>
    /// 阶段档位key,取配置表中金额相同的一行
    /// </summary>
    public string GetWithdrawKey(float value)
    {
        foreach (var item in EasyExcelExtension.EffDataMgr.GetList<WithdrawExcelData>())
        {
            // A match needs exact float equality with the invariantly parsed table text; the first
            // matching row wins, and no match returns null.
            if (float.Parse(item.withdrawValue, CultureInfo.InvariantCulture) == value)
            {
                return item.WithdrawKey;
            }
        }
        return null;
    }

    public bool IsHadWithraw(string key)
    {
        var mDic = GameDataMgr.Complex.Data.mDic_WithdrawInfoData;
        // A null dictionary, a null key or an unknown key all count as not withdrawn.
        return mDic != null && key != null && mDic.TryGetValue(key, out var info) && info.IsWithdrawed;
    }

    /// <summary>
    /// 剩余提现次数,每档一次
    /// </summary>
    public int Remains(float value)
    {
        // An amount with no table row gives a null key, which leaves 1 remaining.
        return IsHadWithraw(GetWithdrawKey(value)) ? 0 : 1;
    }

    public void WithdrawSucc(string key)
    {
        var mDic = GameDataMgr.Complex.Data.mDic_WithdrawInfoData;
        if (mDic == null)
        {
            // The config's Init creates the dictionary and fills it from the table when it is
            // absent.
            Singlton<WithdrawRedSchduleConfig>.Instance.Init();
            mDic = GameDataMgr.Complex.Data.mDic_WithdrawInfoData;
        }
        if (!mDic.TryGetValue(key, out var info))
        {
            // Keys not in the table, such as common keys, get a new entry whose value stays 0.
            info = new WithdrawInfo();
            mDic.Add(key, info);
        }
        info.IsWithdrawed = true;
        // Saved immediately, so the flag survives a restart.
        GameDataMgr.Complex.SaveData();
    }
}
