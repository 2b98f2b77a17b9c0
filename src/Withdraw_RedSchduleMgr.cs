/*
 * Keeps a red-packet progress from 0 to 1 for each withdrawal key, in one dictionary saved with
 * SaveGamePro. NowRedSchdule holds the entry of the current key, which is the first key in
 * GameDataMgr's withdraw data not yet withdrawn. Each change of NowRedSchdule is written back
 * under that key and saved. AutoAddRedSchdule raises it by a random step from the
 * WithdrawRedSchduleExcel row for the current stage and progress band.
 */
using System.Collections.Generic;
using BayatGames.SaveGamePro;
using EasyExcelGenerated;
using UniRx;
using UnityEngine;

/// <summary>
/// 提现红包进度,每个提现档位一条进度(0-1)
/// </summary>
public class Withdraw_RedSchduleMgr
{
    const string key = "Withdraw_RedSchdule_key";
    private Dictionary<string, float> mDic_Schdule;
    /// <summary>
    /// 当前档位进度,赋值即保存到当前档位
    /// </summary>
    public ReactiveProperty<float> NowRedSchdule = new ReactiveProperty<float>();

    public Withdraw_RedSchduleMgr()
    {
        if (GameDataMgr.Complex.Data.mDic_WithdrawInfoData == null)
        {
            Singlton<WithdrawRedSchduleConfig>.Instance.Init();
        }
        mDic_Schdule = SaveGame.Load<Dictionary<string, float>>(key) ?? new Dictionary<string, float>();
        // This is set before subscribing because Subscribe calls back at once with the current
        // value. Subscribed first, the initial 0 would overwrite the stored progress of the
        // current key.
        NowRedSchdule.Value = GetRedSchdule(GetNowWithrawKey);
        NowRedSchdule.Subscribe(value =>
        {
            mDic_Schdule[GetNowWithrawKey] = value;
            SaveGame.Save(key, mDic_Schdule);
        });
    }

    /// <summary>
    /// 第一个未提现的档位,全部提现后为最后一档
    /// </summary>
    public string GetNowWithrawKey
    {
        get
        {
            // Dictionary enumeration order picks the key, and an empty table returns this initial
            // value.
            string last = "";
            foreach (var item in GameDataMgr.Complex.Data.mDic_WithdrawInfoData)
            {
                last = item.Key;
                if (!item.Value.IsWithdrawed)
                {
                    break;
                }
            }
            return last;
        }
    }

    public float GetRedSchdule(string withdrawKey)
    {
        // A key with no saved entry reads as 0.
        mDic_Schdule.TryGetValue(withdrawKey, out var value);
        return value;
    }

    /// <summary>
    /// 按当前档位的进度段随机增加进度
    /// </summary>
    public void AutoAddRedSchdule(out float oldValue, out float newValue)
    {
        oldValue = NowRedSchdule.Value;
        newValue = oldValue;
        var stage = Withdraw_StageData.GetInfoFromExcel(GetNowWithrawKey);
        foreach (var item in EasyExcelExtension.EffDataMgr.GetList<WithdrawRedSchduleExcel>())
        {
            // Rows match on the stage's Index and a percent band. For example, progress 0.35 is
            // 35, which falls inside a [30,50) band, and a draw of 5 adds 0.05 to give 0.40. With
            // no stage or no matching row, the value is unchanged.
            if (stage != null && item.linesId == stage.Index && oldValue * 100 >= item.progressAlue[0] && oldValue * 100 < item.progressAlue[1])
            {
                newValue = System.Math.Min(1f, oldValue + Random.Range(item.min_a, item.max_a) / 100f);
                break;
            }
        }
        NowRedSchdule.Value = newValue;
    }
}
