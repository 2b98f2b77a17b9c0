/*
 * Tracks sequential daily sign-in as a saved count plus the last signed date, loaded from and
 * saved to SaveGame under one fixed key. GetSignInfo_order turns these into today's 1-based day
 * slot and whether today is already signed. AddSignIn checks that first, so a second call on the
 * same day changes nothing.
 */
using System;
using BayatGames.SaveGamePro;

namespace Tool.Utils.Sign
{
    /// <summary>
    /// 顺序签到:每签一天进一格,断签不重置;isLoop为true时签满days天后从第1天重新开始
    /// </summary>
    public class SignIn
    {
        public const string LocalKey = "Tool_Utils_SignIn";

        [Serializable]
        public class Data
        {
            public int SignCount;//累计签到天数
            public DateTime LastSignTime;//最后签到日期(零点)
        }

        readonly bool mIsLoop;
        readonly int mDays;
        Data mData;

        public SignIn(bool isLoop, int days)
        {
            mIsLoop = isLoop;
            mDays = days;
            // A null load result starts a fresh record with count 0.
            mData = SaveGame.Load<Data>(LocalKey) ?? new Data();
        }

        /// <summary>
        /// SigninIndex:今天对应第几天,从1开始;IsHadSingin:今天是否已签到
        /// </summary>
        public (int SigninIndex, bool IsHadSingin) GetSignInfo_order()
        {
            return GetSignInfo_order(GameTime.GameClock.NowTime);
        }

        /// <summary>
        /// 时间回拨到最后签到日之前也视为今天已签到
        /// </summary>
        public (int SigninIndex, bool IsHadSingin) GetSignInfo_order(DateTime now)
        {
            // Today counts as signed when the current date is not after the stored date.
            bool isHadSign = mData.SignCount > 0 && now.Date <= mData.LastSignTime;
            // When today is already signed, the slot shown is the one just used. With days 7,
            // count 3 signed today gives slot 3; not signed yet gives slot 4.
            int count = isHadSign ? mData.SignCount - 1 : mData.SignCount;
            if (!mIsLoop && count >= mDays)
            {
                // Without looping, once count reaches days it stays on the last day and reports
                // signed, so AddSignIn stops counting.
                return (mDays, true);
            }
            // With looping, count 7 and days 7 wrap to slot 1.
            return (count % mDays + 1, isHadSign);
        }

        public void AddSignIn(DateTime time)
        {
            if (GetSignInfo_order(time).IsHadSingin) return;
            mData.SignCount++;
            // Stores midnight so the date comparison above holds for the whole day.
            mData.LastSignTime = time.Date;
            SaveGame.Save(LocalKey, mData);
        }
    }
}
