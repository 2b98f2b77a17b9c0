/*
 * Gives the UI its savings-pot operations on top of CunqianguanData. The singleton's constructor
 * calls CunqianguanData.Init with the game clock, so the first Instance access loads or creates
 * the saved data. It builds one UIShowInfo per withdrawal amount, remembers the Transform showing
 * each one, and adds coins after videos. A withdrawal passes a chain of checks before the WeChat
 * withdraw call, or, in the Windows editor, is recorded as successful at once. Coins are ints and
 * amounts are floats linked by CoinRatio, so amount 1 needs 10000 coins. Success calls
 * UpdateWithdrawLog and PushTodayWithdrawSuccess before the callback.
 */
using Assets.TelroBex.QMHDUIModel.Cunqianguang;
using static EasyExcelExtension;
using EasyExcelGenerated;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Assets.TelroBex.QMHDUIModel.Cunqianguang
{
    public class CunqianguanMgr
    {
        #region 单例
        private static CunqianguanMgr mInstance;
        public static CunqianguanMgr Instance { get {
                if(mInstance == null)
                {
                    mInstance = new CunqianguanMgr();
                }
                return mInstance; } }
        /// <summary>
        /// Filled by AddPireInfo. CheckIsCanWithdraw walks it after each video.
        /// </summary>
        public Dictionary<UIShowInfo, Transform> mDic_info_trans { get; private set; } = new Dictionary<UIShowInfo, Transform>(10);
        #endregion

        public const int CoinRatio = 10000;

        public CunqianguanMgr()
        {
            CunqianguanData.Init(GameTime.GameClock.NowTime);
        }

        public void Init()
        {
        }

        #region 提现List
        private List<UIShowInfo> mlist;



        /// <summary>
        /// The list is built once and cached. Remains is counted only here, so later changes show
        /// up only through UIShowInfo.UpdateData. Row order follows the slot dictionary's
        /// enumeration.
        /// </summary>
        public List<UIShowInfo> GetAllInfo()
        {
            if (mlist != null)
                return mlist;
            mlist = new List<UIShowInfo>(6);
            foreach (var item in CunqianguanData.GetData.Dic_value_whthdrawInfo)
            {
                UIShowInfo info = new UIShowInfo();
                info.Value = item.Key;
                foreach (var item1 in item.Value)
                {
                    if (item1.IsComplete == false)
                        info.Remains++;
                }
                mlist.Add(info);
            }
            return mlist;
        }

        /// <summary>
        /// Keys are UIShowInfo references, which do not override equality. Only the first Transform
        /// per object is kept.
        /// </summary>
        public void AddPireInfo(UIShowInfo info, Transform mtrans)
        {
            if (mDic_info_trans.ContainsKey(info))
                return;
            mDic_info_trans.Add(info, mtrans);
        }

        /// <summary>
        /// Linear search. If several rows share the Transform, the last one enumerated wins. No
        /// match gives null.
        /// </summary>
        public UIShowInfo GetUIShowinfo(Transform mtran)
        {
            UIShowInfo info = null;
            foreach (var item in mDic_info_trans)
            {
                if (item.Value == mtran)
                    info = item.Key;
            }
            return info;
        }
        #endregion

        #region 获得金额
        //获得元宝
        public int GetCoin { get { return CunqianguanData.GetData.Coin; } }
        public int GetAllCoin { get { return CunqianguanData.GetData.AllCoin;} }

        /// <summary>
        /// 存钱罐 看视频增加金额 是否可随机
        /// </summary>
        public void AddVideos()
        {
            int value;
            //扩展 区分随机
            if (IsArriveMaxLine())
            {
                value = UnityEngine.Random.Range(10, 20);
            }
            else
                value = Config.GetYuanbao(GetAllCoin);
            AddCoin(value);
            ShowPublicTip.Instance.Show(null, $"+{value}");

            //检测
            CheckIsCanWithdraw();
        }


        /// <summary>
        /// AllCoin only grows. Coin is the spendable balance that SubCoin lowers.
        /// </summary>
        public void AddCoin(int value)
        {
            CunqianguanData.GetData.AllCoin += value; 
            CunqianguanData.GetData.Coin += value;
            CunqianguanData.SaveData();
        }

        public void SubCoin(int value)
        {
            CunqianguanData.GetData.Coin  -= value;
            CunqianguanData.SaveData();
        } 

        #endregion

        #region 点击提现界面
        /// <summary>
        /// Checks run in this order: enough coins, all smaller amounts finished, a slot with IsTrue
        /// for this amount, then the day rules. The first failure calls back with its message and
        /// stops.
        /// </summary>
        public void ClickWithdraw(UIShowInfo info, Action<CallInfo> callback)
        {
            int mCoin = CunqianguanData.GetData.Coin;
            // The cast drops any fraction of the product before comparing.
            int needCoin = (int)(info.Value * CoinRatio);
            Debug.Log($"{mCoin}:{needCoin}");
            if (mCoin < needCoin)
            {
                callback(new CallInfo() { IsSucc = false, Msg = "元宝不足" });
                return;
            }
            if (!CheckWithdrawInfo(info.Value))
            {
                callback(new CallInfo() { IsSucc = false, Msg = "请先完成上一个提现" });
                return;
            }
            if (!IsTrueWithdraw(info.Value))
            {
                callback(new CallInfo() { IsSucc = false, Msg = "服务器异常,请稍后再试" });
                return;
            }
            string mmsg;
            if (!CunqianguanData.TodayIsCanWithdraw(GameTime.GameClock.NowTime, out mmsg))
            {
                callback(new CallInfo() { IsSucc = false, Msg = mmsg });
                return;
            }
            // In the Windows editor the external call is skipped and the withdrawal is recorded as
            // successful straight away.
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                IDebug.LogError("存钱罐:" + info.WithdrawKey);
                CunqianguanData.UpdateWithdrawLog(info.Value, info.WithdrawKey, GameTime.GameClock.NowTime);
                CunqianguanData.PushTodayWithdrawSuccess(GameTime.GameClock.NowTime);
                callback(new CallInfo() { IsSucc = true, Msg = null });
                return;
            }
            IDebug.LogError("存钱罐:" + info.WithdrawKey);
            WechatInfo.WeixinTixian(info.WithdrawKey, (bool isSucc) => {
                if (isSucc)
                {
                    CunqianguanData.UpdateWithdrawLog(info.Value, info.WithdrawKey, GameTime.GameClock.NowTime);

                    CunqianguanData.PushTodayWithdrawSuccess(GameTime.GameClock.NowTime);

                    callback(new CallInfo() { IsSucc = true, Msg = null });
                }
                else
                {
                    callback(new CallInfo() { IsSucc = false, Msg = "提现失败" });
                }
            }, (WeXin.ErrorCode error) =>
            {
                // Error code 209 is handled like success: the withdrawal is recorded and the
                // callback gets IsSucc true with the error's code and text. Any other code goes
                // back as a failure with ErrorCode 214 and the error's text.
                if(error.Code == 209)
                {
                    CunqianguanData.UpdateWithdrawLog(info.Value, info.WithdrawKey, GameTime.GameClock.NowTime);
                    CunqianguanData.PushTodayWithdrawSuccess(GameTime.GameClock.NowTime);
                    callback(new CallInfo() { IsSucc = true,ErrorCode = error.Code , Msg = error.Info });
                }
                else
                {
                    callback(new CallInfo() { IsSucc = false, ErrorCode = 214, Msg = error.Info });
                }
            });
        }
        #endregion

        #region 检测-提现-看广告获取元宝
        /// <summary>
        /// Every slot of every smaller amount must be complete. For example, with slots for 0.3 and
        /// 10, withdrawing 10 needs all 0.3 slots done first. Slots of the same amount are not
        /// checked.
        /// </summary>
        private bool CheckWithdrawInfo(float value)
        {
            //检查是否可提现：小于的全true则true
            var mDic = CunqianguanData.GetData.Dic_value_whthdrawInfo;
            bool isTrue = true;
            foreach (var item in mDic)
            {
                if (item.Key < value)
                {
                    foreach (var mItem in item.Value)
                    {
                        if (!mItem.IsComplete)
                        {
                            isTrue = false;
                            break;
                        }
                    }
                }
                if (!isTrue)
                    break;
            }
            return isTrue;
        }
        /// <summary>
        /// True only when the amount exists and at least one of its slots has IsTrue.
        /// </summary>
        private bool IsTrueWithdraw(float value)
        {
            bool isTrue = false;
            var mDic = CunqianguanData.GetData.Dic_value_whthdrawInfo;
            if (mDic.ContainsKey(value))
            {
                var mlist = mDic[value];
                foreach (var item in mlist)
                {
                    if (item.IsTrue)
                    {
                        isTrue = true;
                        break;
                    }
                }
            }
            return isTrue;
        }

        //看完状态后检测是否全部提现完成
        private void CheckIsCanWithdraw()
        {
            // Reports every displayed row that currently passes CheckWithdraw, so the same row can
            // be reported after every video.
            foreach (var item in mDic_info_trans)
            {
                if (CheckWithdraw(item.Key))
                {
                    //上报存钱罐达到提现，参数为提现的 withdraw_key
                    UmengDisMgr.Instance.CountOnPeoples("cqg_tx_arrive", item.Key.WithdrawKey);
                }
            }
        }
        /// <summary>
        /// 是否可提现
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool CheckWithdraw(UIShowInfo info)
        {
            // The same first three checks as ClickWithdraw, without the day rules.
            int mCoin = CunqianguanData.GetData.Coin;
            int needCoin = (int)(info.Value * CoinRatio);
            if (mCoin < needCoin)
                return false;

            if (!CheckWithdrawInfo(info.Value))
                return false;

            if (!IsTrueWithdraw(info.Value))
                return false;
            return true;
        }

        /// <summary>
        /// Config rows by index, keeping the first row per index. Built lazily on the first
        /// IsArriveMaxLine call.
        /// </summary>
        private Dictionary<int, config_cunqianguang> mDic_config;

        //获得最大提现次数限制
        public bool IsArriveMaxLine()
        {
            if (mDic_config == null)
            {
                mDic_config = new Dictionary<int, config_cunqianguang>(20);
                List<config_cunqianguang> list = EffDataMgr.GetList<config_cunqianguang>();
                for (int i = 0; i < list.Count; i++)
                {
                    var item = list[i];
                    if (!mDic_config.ContainsKey(item.index))
                    {
                        mDic_config.Add(item.index, item);
                    }
                }
            }
            float value = 0;
            // Finds the first config amount, in enumeration order, whose key has not been
            // withdrawn yet. For example, if 0.3 is next and Coin is 3500, 3500 >= 3000 gives
            // true. If every amount is withdrawn, value stays 0 and the result is true.
            foreach (var item in mDic_config)
            {
                var config = item.Value;
                if (CunqianguanData.IsHadWithdraw(config.Jiner, config.Withdrawkey) == false)
                {
                    value = config.Jiner;
                    break;
                }
            }
            Debug.Log(value);
            return CunqianguanData.GetData.Coin >= value * CoinRatio;
        }

        /// <summary>
        /// Result passed to ClickWithdraw's callback. ErrorCode is 0 unless the error path sets it.
        /// </summary>
        public struct CallInfo
        {
            public bool IsSucc;
            public int ErrorCode;
            public string Msg;
        }
        #endregion
    }
}
