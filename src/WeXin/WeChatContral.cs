/*
 * WeChatContral is a lazily created singleton that links the reactive WechatInfo values, the
 * Weixin150 Android bridge and local saves. Init must run before any withdraw-history method.
 * LoadLocalUserData ends in LoadHistoryData, which creates mDic_value_isWithdraw; until then the
 * dictionary is null. Login and AnonymousLogin split a '#'-separated reply into name, avatar URL
 * and user id. Writing UserUrl feeds the avatar subscription, which downloads the image, makes a
 * sprite and saves. UpdateWithdrawTarget compares the quota list from the WeixinQuota text
 * resource with the amount→state history, picks the next target, bumps Withdraw_mgr's CheckState
 * counter and saves everything.
 */
using System.Collections.Generic;
using static AndroidStudio_weixin;
using BayatGames.SaveGamePro;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UniRx;
using UnityEngine;
using static WeChat_AndroidHelps;
namespace WeXin
{
    public class WeChatContral
    {
        /// <summary>
        /// Created on the first read of Instance and reused after that.
        /// </summary>
        private static WeChatContral mInstance;
        /// <summary>
        /// Withdrawal quotas, parsed once on the first UpdateWithdrawTarget call and then cached.
        /// </summary>
        private List<float> mListWithdrawQuata;
        /// <summary>
        /// Keyed by the float amount, so a lookup matches only an amount exactly equal to the one
        /// parsed from the quota resource.
        /// </summary>
        private Dictionary<float, int> mDic_value_isWithdraw;//0 :未提现  1:已提现  2:失败

        public static WeChatContral Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new WeChatContral();
                }

                return mInstance;
            }
        }

        /// <summary>
        /// Each call adds another subscription to UserUrl and User_ConverCoin, so it is meant to
        /// run once.
        /// </summary>
        public void Init()
        {
            mInit();
        }

        /// <summary>
        /// The avatar subscription is set up before LoadLocalUserData writes UserUrl from the save.
        /// </summary>
        private void mInit()
        {
            LoadWeXinAvatar();
            ListenGameConverCoinUpdate();
            LoadLocalUserData();
        }

        private void LoadWeXinAvatar()
        {
          
            // Each non-null URL triggers a download; the sprite covers the whole texture with its
            // pivot at the bottom-left corner.
            WechatInfo.UserUrl.Subscribe(url =>
            {
                if (url == null) return;
                ObservableWWW.GetWWW(url)
                         .Subscribe(value =>
                         {
                             IDebug.Log("加载头像成功");
                             Texture2D texture = value.texture;
                             Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height),
                                 new Vector2(0, 0));
                             WechatInfo.UserUrl_sprite.Value = sprite;
                             // Saving here stores the new sprite together with its URL.
                             SaveLocalUserData();
                         });

            });

        }

        private void ListenGameConverCoinUpdate()
        {
            // User_ConverCoin is seeded from the game coin value first, so anything the
            // subscription below writes back starts equal to it.
            WechatInfo.User_ConverCoin.Value = GameDataSender.MGameRedCoin.Value;
            // The sync runs one way: changes to User_ConverCoin overwrite MGameRedCoin, but this
            // code does not copy MGameRedCoin changes back.
            WechatInfo.User_ConverCoin.Subscribe(value =>
                {
                    GameDataSender.MGameRedCoin.Value = value;
                }
              // 值改变时的处理
            );
        }

        [System.Obsolete("", true)]
        private void CheckIsLoginWexin()
        {

           AndroidStudio_weixin.Weixin150.IsWeixinLogin((bool isLogin) =>
           {
           
           });
            
        }

        /// <summary>
        /// 获取当前匿名登陆的用户,成功则获取服务器数据,失败则无效
        /// </summary>
        public void AnonymousLogin(System.Action<bool> callback = null)
        {
           

            // The success reply has the form name#url#id. A null or empty reply returns without
            // calling callback at all.
            AndroidStudio_weixin.Weixin150.AnonymousLogin((string msg)=>{
                if (StringExtension.IsNullOrEmpty(msg)) return;
                 // The fields are positional: 0 is the name, 1 is the avatar URL, which starts the
                 // avatar download, and 2 is the user id.
                 string[] message = msg.Split('#');
                if (message[0] != null)
                    WechatInfo.UserName.Value = message[0];
                if (message[1] != null)
                    WechatInfo.UserUrl.Value = message[1];
                if (message[2] != null)
                    WechatInfo.UserID.Value =message[2];
                // Unlike Login, this does not set mWexinIsLogin, so WeixinTixian still asks for a
                // full login afterwards.
                callback?.Invoke(true);
            },(string failMsg)=>{
                callback?.Invoke(false);
            });
        }
        

        /// <summary>
        /// 登陆微信
        /// </summary>
        public void Login(System.Action<bool> callback = null)
        {

            // The flag stays true while the bridge call is pending; both callbacks clear it before
            // calling callback.
            WechatInfo.IsRunWechatCall = true;

            AndroidStudio_weixin.Weixin150.Login((string message) =>
            {
                string[] info = message.Split('#');
                WechatInfo.UserName.Value = info[0];
                WechatInfo.UserUrl.Value = info[1];
                WechatInfo.UserID.Value = info[2];
                // Marks the user as logged in, which lets WeixinTixian go straight to the bridge.
                WechatInfo.mWexinIsLogin.Value = true;
                WechatInfo.IsRunWechatCall = false;
                callback?.Invoke(true);

            }, (string faildMessage) =>
            {
                IDebug.Log(faildMessage);
                WechatInfo.IsRunWechatCall = false;
                callback?.Invoke(false);

            });

        }
        public void PushCoins(int coin, int maxLv, System.Action<bool> callback)
        {
            string tag = null;
            // Sends the coin count as a hongbaoCoin push with a null tag; a failure is only
            // logged.
            AndroidStudio_weixin.Weixin150.PushGameInfo(PushGameInfoType.hongbaoCoin, coin, tag, (pushState) =>
            {

            }, (string pushFaildMessage) =>
            {
                IDebug.Log("提交金币失败:" + pushFaildMessage);
            });
        }

        /// <summary>
        /// 已弃用,使用WeixinTixian
        /// </summary>
        [System.Obsolete("已弃用,使用WeixinTixian", true)]
        public void Withdraw(int coin, System.Action<bool> callback)
        {

        }

        public void WeixinTixian(string key, System.Action<bool> pushState, System.Action<ErrorCode> errorCode) {
            // When the user is not logged in, a login runs first. If it fails, the result is
            // pushState(false) and errorCode is not called.
            if (!WechatInfo.mWexinIsLogin.Value) {
                Login(m=> {
                    if (m) {
                        AndroidStudio_weixin.Weixin150.WeixinTixian(key, pushState, errorCode);
                    }
                    else
                    {
                        pushState(false);
                    }
                });
            }
            else
            {
                AndroidStudio_weixin.Weixin150.WeixinTixian(key, pushState, errorCode);
            }
        }


        /// <summary>
        /// 已弃用,使用WeixinTixian
        /// </summary>
        [System.Obsolete("已弃用,使用WeixinTixian", true)]
        private void mWithdraw(int coin, System.Action<bool> callback)
        {
            Callback success = (string message) =>
            {
                callback(true);

                // A reply of exactly "1" deducts the withdrawn coins from User_ConverCoin.
                if (message == "1")
                {
                    WechatInfo.User_ConverCoin.Value -= coin;
                }

            };
            Callback fail = (string message) =>
            {
                callback(false);
                if (message.Contains("401"))
                {
                    IDebug.Log("提现回调:出现提示");
                }

            };
            Wechat.Instance.Withdraw(coin, success, fail);
        }

        /// <summary>
        /// 新版微信提现已经不用该套
        /// </summary>
        [System.Obsolete("新版微信提现已经不用该套", true)]
        public void WithdrawHistory(Callback complete, Callback onfaild)
        {
            IDebug.Log("weixin:WithdrawHistory");
            Wechat.Instance.WithdrawHistory(complete, onfaild);
            AndroidStudio_weixin.Weixin150.WeixinTixianHistory((history) =>
            {
                mDic_value_isWithdraw.Clear();
                foreach (var item in history.data)
                {
                    IDebug.Log(item.waKey + ":" + item.fee + ":" + item.count);
                    // Each history entry maps its fee to state 1 when count > 0, otherwise to
                    // state 2.
                    mDic_value_isWithdraw.AddData((float)item.fee, item.count > 0 ? 1 : 2);
                }
                UpdateWithdrawTarget();
                SaveLocalUserData();
            }, (errorinfo) =>
            {
            });
        }

        public void Share(string dir, Callback complete = null, Callback onfaild = null)
        {
            // Forwards a text share to Wechat.Instance with the optional callbacks.
            Wechat.Instance.Share_Text(dir, complete, onfaild);
        }
        public void Share_Web(string url, string tittle, string dir, int shareType)
        {



            // Forwards a web-link share to Wechat.Instance; there are no callbacks.
            Wechat.Instance.Share_Web(url, tittle, dir, shareType);
        }
        [System.Obsolete("已弃用", true)]
        private void ListenWithdrawHistory()
        {

        }

        /// <summary>
        /// Returns only the amounts whose state is 1 (withdrawn), in dictionary order.
        /// </summary>
        public List<float> GetWithdrawInfo()
        {
            List<float> mlist = new List<float>(mDic_value_isWithdraw.Count);
            foreach (var item in mDic_value_isWithdraw)
            {
                if (item.Value == 1)
                {
                    mlist.Add(item.Key);
                }
            }
            return mlist;
        }
        /// <summary>
        /// Keeps its previous value when no quota qualifies, for example when every quota has
        /// already been withdrawn.
        /// </summary>
        public float WithdrawTarget { get; private set; }

        /// <summary>
        /// Picks the first quota that has no record or whose record is the failed state 2. For
        /// quotas 0.3,1,5 and history {0.3:1, 1:2}, 0.3 is skipped and 1 becomes the target. With
        /// history {0.3:1}, 1 has no entry, so it is chosen as well.
        /// </summary>
        public void UpdateWithdrawTarget()
        {
            IDebug.Log("weixin:更新下一个提现目标");
            if (mListWithdrawQuata == null)
            {
                // The resource is one comma-separated list of amounts, in the order they are
                // offered.
                string[] strs = Resources.Load<TextAsset>("WeXin/WeixinQuota").text.Split(',');
                mListWithdrawQuata = new List<float>(strs.Length);
                for (int i = 0; i < strs.Length; i++)
                {
                    mListWithdrawQuata.Add(TryParseExtension.TryParseFloat(strs[i]));
                }
            }
            for (int i = 0; i < mListWithdrawQuata.Count; i++)
            {
                if (mDic_value_isWithdraw.TryGetValue(mListWithdrawQuata[i], out int state))
                {
                    if (state == 2)//失败状态
                    {
                        WithdrawTarget = mListWithdrawQuata[i];
                        break;
                    }
                }
                else
                {
                    WithdrawTarget = mListWithdrawQuata[i];
                    break;
                }
            }
            // CheckState is incremented on every call, even when the target did not change, so
            // that observers re-check.
            Withdraw_mgr.Instance.CheckState.Value++;
            SaveLocalUserData();
        }
        /// <summary>
        /// 用于重写数据:服务器数据消除
        /// </summary>
        public void CleanServerCoins(Callback succ, Callback onfaild)
        {
            // The local save runs right away, not after the server replies.
            Wechat.Instance.CleanServerCoinData(succ, onfaild);
            SaveLocalUserData();
        }
        /// <summary>
        /// 增加一条提现数据:
        /// </summary>
        /// <param name="value">提现额度</param>
        /// <param name="info">1:提现成功 2:提现失败</param>
        public void AddWithdrawData(float value, int info)
        {
            // The target is recomputed from the updated history before the history is saved.
            mDic_value_isWithdraw.AddData(value, info);
            UpdateWithdrawTarget();
            SaveHistoryData();
        }

        public bool IsWithdrawed(float value)
        {
            // True only when the recorded state is 1, the success state in AddWithdrawData's doc.
            return mDic_value_isWithdraw.TryGet(value) == 1;
        }

        private void SaveHistoryData()
        {
            BayatGames.SaveGamePro.SaveGame.Save(mWithdrawHistoryKey, mDic_value_isWithdraw);
        }

        private void LoadHistoryData()
        {
            // A null load result is replaced with an empty dictionary, so later lookups need no
            // null check.
            mDic_value_isWithdraw = BayatGames.SaveGamePro.SaveGame.Load<Dictionary<float, int>>(mWithdrawHistoryKey);
            if (mDic_value_isWithdraw == null)
            {
                mDic_value_isWithdraw = new Dictionary<float, int>();
            }
        }


        /// <summary>
        /// Save key for the history dictionary; user data is stored separately under
        /// "GAME_WEIXINDATA".
        /// </summary>
        private static readonly string mWithdrawHistoryKey = "WECHAT_HISTORY_key";
        /// <summary>
        /// 本地保存的数据
        /// </summary>

        private class UserData
        {
            /// <summary>
            /// On load, the login flag is derived from whether this saved name is empty.
            /// </summary>
            public string name;
            public Sprite UrlSprite;
            public string SpriteUrl;
            public string WithdrawHistory;
        }
        private void LoadLocalUserData()
        {
            // The restored values are written into WechatInfo only when a save exists; the history
            // is loaded either way.
            UserData localUserData = SaveGame.Load<UserData>("GAME_WEIXINDATA");
            if (localUserData != null)
            {
                WechatInfo.UserName.Value = localUserData.name;
                WechatInfo.UserUrl_sprite.Value = localUserData.UrlSprite;
                WechatInfo.UserUrl.Value = localUserData.SpriteUrl;
                WechatInfo.mWexinIsLogin.Value = !localUserData.name.IsNullOrEmpty();
                WechatInfo.mWithdrawHistoryData.Value = localUserData.WithdrawHistory;
            }
            LoadHistoryData();
        }
        private void SaveLocalUserData()
        {
            // A snapshot of the current WechatInfo values, including the sprite object itself.
            UserData mUserData = new UserData()
            {
                name = WechatInfo.UserName.Value,
                UrlSprite = WechatInfo.UserUrl_sprite.Value,
                SpriteUrl = WechatInfo.UserUrl.Value,
                WithdrawHistory = WechatInfo.mWithdrawHistoryData.Value
        };
            BayatGames.SaveGamePro.SaveGame.Save("GAME_WEIXINDATA", mUserData);
            // Every user-data save also rewrites the withdraw history.
            SaveHistoryData();
        }
    }
}
