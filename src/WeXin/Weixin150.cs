/*
 * Connects game code to native Android functions through Wechat.Instance.CallAndroidFunc. Replies
 * come back through the CompleteCallback and FaildCallback slots on WeChat_AndroidHelps.Instance.
 * Each method assigns these slots before its call, which replaces whatever handlers an earlier
 * request set there. JSON replies are mapped with LitJson into the serializable classes here, and
 * failure text in "code:info" form is split into an ErrorCode. Methods that set only
 * CompleteCallback leave the fail slot set by an earlier request.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;
namespace WeXin
{
    /// <summary>
    /// One entry of Root.hongbaoSpeed, filled from reply JSON by matching property names.
    /// </summary>
    [Serializable]
    public class HongbaoSpeedItem
    {
        public string waKey
        {
            get;
            set;
        }
        public double hongbaoSpeed
        {
            get;
            set;
        }
    }

    [Serializable]
    public class NumericCalculate
    {
        public int loginDay
        {
            get;
            set;
        }
        public int loginType
        {
            get;
            set;
        }
        public int userLevel
        {
            get;
            set;
        }
        public int hongbaoCoin
        {
            get;
            set;
        }
        public int videoNum
        {
            get;
            set;
        }
        public int gateLevel
        {
            get;
            set;
        }
        public string createdAt
        {
            get;
            set;
        }
        public string updatedAt
        {
            get;
            set;
        }
        public string gameData
        {
            get;
            set;
        }
    }

    /// <summary>
    /// The shape that GetGameInfo's success JSON is mapped into.
    /// </summary>
    [Serializable]
    public class Root
    {
        public List<HongbaoSpeedItem> hongbaoSpeed
        {
            get;
            set;
        }
        public NumericCalculate numericCalculate
        {
            get;
            set;
        }
    }
    /// <summary>
    /// Built from failure text: Code comes from the part before the first colon and Info from the
    /// part after it.
    /// </summary>
    [Serializable]
    public class ErrorCode
    {
        public int Code;
        public string Info;
    }

    [Serializable]
    public class DataItem_hisotry
    {
        public string waKey
        {
            get;
            set;
        }
        public double fee
        {
            get;
            set;
        }
        public int count
        {
            get;
            set;
        }
    }

    /// <summary>
    /// The shape of the WeixinTixianHistory reply, one DataItem_hisotry per entry in "data".
    /// </summary>
    [Serializable]
    public class Root_Hisotry
    {
        public List<DataItem_hisotry> data
        {
            get;
            set;
        }
    }



    public class Weixin150 : IWeixin_150
    {
        public void AnonymousLogin(WeChat_AndroidHelps.Callback callback, WeChat_AndroidHelps.Callback faild)
        {
            // Both slots are set, so success and failure replies each reach the caller's handler.
            WeChat_AndroidHelps.Instance.CompleteCallback = callback;
            WeChat_AndroidHelps.Instance.FaildCallback = faild;
            Wechat.Instance.CallAndroidFunc("WX_AnonymousLogin");
        }

        public void GetGameInfo(Action<Root> callback, Action<ErrorCode> faildCallback)
        {
            WeChat_AndroidHelps.Callback onComplete = delegate (string message)
            {
                callback(LitJson.JsonMapper.ToObject<Root>(message));
            };
            WeChat_AndroidHelps.Callback onFail = delegate (string message)
            {
                //0:获取数据失败
                string[] ss = message.Split(':');
                ErrorCode errorCode = new ErrorCode();
                errorCode.Code = ss[0].TryParseInt();
                errorCode.Info = ss[1];
                faildCallback(errorCode);
            };
            WeChat_AndroidHelps.Instance.CompleteCallback = onComplete;
            WeChat_AndroidHelps.Instance.FaildCallback = onFail;
            Wechat.Instance.CallAndroidFunc("GetGameInfo");
        }

        public void GetWeixinHeadUrl(WeChat_AndroidHelps.Callback callback)
        {
            // Only the success slot is set here.
            WeChat_AndroidHelps.Instance.CompleteCallback = callback;
            Wechat.Instance.CallAndroidFunc("GetWeixinHeadUrl");
        }

        public void GetWeixinNickname(WeChat_AndroidHelps.Callback callback)
        {
            WeChat_AndroidHelps.Instance.CompleteCallback = callback;
            Wechat.Instance.CallAndroidFunc("GetWeixinNickName");
        }

        public void GetWeixinOpenId(WeChat_AndroidHelps.Callback callback)
        {
            WeChat_AndroidHelps.Instance.CompleteCallback = callback;
            Wechat.Instance.CallAndroidFunc("GetWeixinOpenID");
        }

        public void GetWeixinUserId(WeChat_AndroidHelps.Callback callback)
        {
            WeChat_AndroidHelps.Instance.CompleteCallback = callback;
            Wechat.Instance.CallAndroidFunc("GetWeixinUserID");
        }

        public void IsWeixinLogin(Action<bool> callback)
        {
            WeChat_AndroidHelps.Callback onComplete = delegate (string message)
            {
                // Only the exact reply "1" counts as logged in; any other text gives false.
                callback(message == "1");
            };
            WeChat_AndroidHelps.Instance.CompleteCallback = onComplete;
            Wechat.Instance.CallAndroidFunc("IsWeixinLogin");
        }

        public void Login(WeChat_AndroidHelps.Callback callback, WeChat_AndroidHelps.Callback faild)
        {
            WeChat_AndroidHelps.Instance.CompleteCallback = callback;
            WeChat_AndroidHelps.Instance.FaildCallback = faild;
            Wechat.Instance.CallAndroidFunc("WeixinLogin");
            IDebug.Log("weixin Unity调用");
        }

        public void PushGameInfo(PushGameInfoType PushType, int typeVaue, string gamedata, Action<bool> pushState, Action<string> faildMessage = null)
        {
            gamedata = null;
            WeChat_AndroidHelps.Callback onComplete = delegate (string message)
            {
                // A reply of "1" means success; any other text reports false and passes the raw
                // message to faildMessage when one is given.
                if (message == "1")
                {
                    pushState(true);
                    return;
                }
                else
                {
                    pushState(false);
                    if (faildMessage != null)
                    {
                        faildMessage.Invoke(message);
                    }
                }
            };

            WeChat_AndroidHelps.Instance.CompleteCallback = onComplete;
            switch (PushType)
            {
                case PushGameInfoType.None:
                    break;
                case PushGameInfoType.loginDay:
                    break;
                case PushGameInfoType.loginType:
                    break;
                case PushGameInfoType.userLevel:
                    break;
                case PushGameInfoType.hongbaoCoin:
                    break;
                case PushGameInfoType.videoNum:
                    break;
                case PushGameInfoType.gateLevel:
                    break;
            }

            // The enum name goes out as text, so PushGameInfoType.userLevel is sent as
            // "userLevel".
            Wechat.Instance.CallAndroidFunc("SubmitGameNumericInfo", PushType.ToString(), typeVaue, gamedata);
        }

        public void SubmitGameInfo(int logdays, int logtype, int playerlevel, int redCoins, int videos, int gameLevels,string withdrawKey, float schduleValue, Action<bool> pushState, Action<string> faildMessage = null)
        {
            WeChat_AndroidHelps.Callback onComplete = delegate (string message)
            {
                // Same reply rule as PushGameInfo: "1" is success, and other text is passed to
                // faildMessage when one is given.
                if (message == "1")
                {
                    pushState(true);
                }
                else
                {
                    pushState(false);
                    if (faildMessage != null)
                    {
                        faildMessage.Invoke(message);
                    }
                }
            };

            WeChat_AndroidHelps.Instance.CompleteCallback = onComplete;
            // CallAndroidFunc2 sends the withdraw key and progress value under
            // "SubmitGameInfoAll".
            Wechat.Instance.CallAndroidFunc2("SubmitGameInfoAll", withdrawKey, schduleValue);
        }

        /// <param name="key">当提现一次之后一定要做二次验证，在游戏开始界面调用， 验证在玩该游戏的用户是提现状态(key=0)还是二次验证(key=1)</param>
        public void WeixinTixian(string key,Action<bool> State, Action<ErrorCode> errorcode)
        {
            // At zero or below, State(false) fires and the limit text is shown as a tip without
            // any native call.
            if (GameDataMgr.SimpleDay.Data.RemainsWtidraw <= 0)
            {
                State(false);
                ErrorCode _errorCode = new ErrorCode();
                _errorCode.Code = 0;
                _errorCode.Info = "当日提现已达上限,请明日再来";
                ShowPublicTip.Instance.Show(_errorCode.Info);
                return;
            }
            WeChat_AndroidHelps.Callback onComplete = delegate (string message)
            {
                State(true);
                // The daily counter is lowered and saved only on a success reply, so a failed
                // attempt keeps the day's count.
                GameDataMgr.SimpleDay.Data.RemainsWtidraw--;
                GameDataMgr.SimpleDay.SaveData();
            };
            WeChat_AndroidHelps.Callback onFail = delegate (string message)
            {
                //0:获取数据失败
                State(false);
                // State(false) has already fired before the message is parsed into an ErrorCode.
                string[] ss = message.Split(':');
                ErrorCode errorCode = new ErrorCode();
                errorCode.Code = ss[0].TryParseInt();
                errorCode.Info = ss[1];
                errorcode(errorCode);
            };
            WeChat_AndroidHelps.Instance.CompleteCallback = onComplete;
            WeChat_AndroidHelps.Instance.FaildCallback = onFail;
            // In the Windows editor the call is made without the key argument.
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                Wechat.Instance.CallAndroidFunc("WeixinTixianV2");
            }
            else
            {
                Wechat.Instance.CallAndroidFunc("WeixinTixianV2",key);
            }
        }

        public void WeixinTixianHistory(Action<Root_Hisotry> succCallback, Action<string> faildInfo)
        {
            WeChat_AndroidHelps.Callback onComplete = delegate (string message)
            {
                succCallback(LitJson.JsonMapper.ToObject<Root_Hisotry>(message));
            };

            WeChat_AndroidHelps.Instance.CompleteCallback = onComplete;

            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                // In the Windows editor no native call is made, and a fixed sample JSON is fed
                // straight into OnCompleteCallback so the success path runs.
                WeChat_AndroidHelps.Instance.OnCompleteCallback("{\"data\":[{\"waKey\":\"ShareSchduleKey1\",\"fee\":0.3,\"count\":1,\"updatedAt\":\"2021 - 04 - 14 10:23:52\"},{\"waKey\":\"key1_1\",\"fee\":0.3,\"count\":1,\"updatedAt\":\"2021 - 04 - 13 19:05:14\"},{\"waKey\":\"key1_2\",\"fee\":0.3,\"count\":1,\"updatedAt\":\"2021 - 04 - 13 19:05:28\"}]}");
            }
            else
            {
                Wechat.Instance.CallAndroidFunc("WeixinTixianHistory");
            }
        }
    }
}
