/*
 * Per-tier task progress for common withdrawals, saved with SaveGame under a key ending in the
 * tier amount. The nested subclass counts watched videos and marks the tier complete once the
 * count reaches the amount.
 */
using BayatGames.SaveGamePro;

/// <summary>
/// 普通提现档位的任务数据
/// </summary>
public class Withdraw_CommonData
{
    public class Data
    {
        public int Videos;
        public bool IsCompletAll;
    }
    public Data mData;
    protected int mValue;
    private string mKey;

    public Withdraw_CommonData(int value)
    {
        mValue = value;
        // Amount 5 uses the key Withdraw_CommonData_5, so each tier is saved separately.
        mKey = "Withdraw_CommonData_" + value;
        // A null load result starts with 0 videos and not complete.
        mData = SaveGame.Load<Data>(mKey) ?? new Data();
    }

    public void SaveData()
    {
        SaveGame.Save(mKey, mData);
    }

    /// <summary>
    /// 观看视频任务:档位金额多少元就看多少次视频
    /// </summary>
    public class Withdraw_CommonData_100 : Withdraw_CommonData
    {
        public Withdraw_CommonData_100(int value) : base(value)
        {
        }

        /// <summary>
        /// 未完成的任务描述,全部完成为null
        /// </summary>
        public string[] GetDir()
        {
            if (mData.IsCompletAll)
            {
                return null;
            }
            // The first slot is null. For 3 of 5 videos, the second reads "1.观看5次视频  3/5".
            return new string[] { null, string.Format("1.观看{1}次视频  {0}/{1}", mData.Videos, mValue) };
        }

        /// <summary>
        /// 看完一次视频
        /// </summary>
        public void UpdateData()
        {
            if (mData.IsCompletAll)
            {
                return;
            }
            mData.Videos++;
            // Once complete, later calls return early, so Videos stops at the amount; an amount of
            // 0 completes on the first call.
            mData.IsCompletAll = mData.Videos >= mValue;
            SaveData();
        }
    }
}
