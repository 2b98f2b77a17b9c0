// Stand-in for the WeChat SDK on the phone and the game's account server behind it: anonymous and WeChat login
// (user "name#avatarUrl#id"), the numbers the game submits (GetGameInfo gives them back), and cash-out
// (WeixinTixianV2 pays each key once, a repeat is "402:...") with its history. Kept in a JSON file under
// Application.persistentDataPath. Replies go to the game's GameObject "WeChat_AndroidHelps".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Android
{
    public static class WeChatSdk
    {
        const string Receiver = "WeChat_AndroidHelps";
        public const string UserName = "微信用户";
        /// <summary>Fee (yuan) the account server pays for any cash-out key.</summary>
        public static double Fee = 0.3;

        public class Account
        {
            public bool LoggedIn;
            public string UserId = "wx" + Guid.NewGuid().ToString("N").Substring(0, 12);
            public Dictionary<string, int> Numbers = new Dictionary<string, int>();
            public Dictionary<string, double> HongbaoSpeed = new Dictionary<string, double>();
            public Dictionary<string, int> Paid = new Dictionary<string, int>();
            public string GameData;
            public string CreatedAt = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), UpdatedAt;
        }

        static Account mAccount;
        static string mPath;

        /// <summary>The account as the server keeps it (reloaded when persistentDataPath changes).</summary>
        public static Account State
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "phone_wechat_account.json");
                if (mAccount == null || path != mPath)
                {
                    mPath = path;
                    mAccount = File.Exists(path) ? JsonConvert.DeserializeObject<Account>(File.ReadAllText(path)) : new Account();
                    Save();
                }
                return mAccount;
            }
        }

        static void Save()
        {
            mAccount.UpdatedAt = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            Directory.CreateDirectory(Path.GetDirectoryName(mPath));
            File.WriteAllText(mPath, JsonConvert.SerializeObject(mAccount));
        }

        static void Complete(string message) { GameActivity.Reply(Receiver, "OnCompleteCallback", message); }
        static void Faild(string message) { GameActivity.Reply(Receiver, "OnFaildCallback", message); }
        static string AvatarUrl { get { return GameActivity.ServerOrigin + "/avatar.png"; } }
        static string User { get { return UserName + "#" + AvatarUrl + "#" + State.UserId; } }

        public static void WX_AnonymousLogin() { Complete(User); }
        public static void WeixinLogin()
        {
            State.LoggedIn = true;
            Save();
            Complete(User);
        }
        public static void IsWeixinLogin() { Complete(State.LoggedIn ? "1" : "0"); }
        public static void GetWeixinHeadUrl() { Complete(AvatarUrl); }
        public static void GetWeixinNickName() { Complete(UserName); }
        public static void GetWeixinOpenID() { Complete(State.UserId); }
        public static void GetWeixinUserID() { Complete(State.UserId); }

        public static void SubmitGameNumericInfo(string type, int value, string gameData = null)
        {
            if (type != "None") State.Numbers[type] = value;
            if (gameData != null) State.GameData = gameData;
            Save();
            Complete("1");
        }

        public static void SubmitGameInfoAll(string withdrawKey, float schduleValue)
        {
            if (withdrawKey != null) State.HongbaoSpeed[withdrawKey] = schduleValue;
            Save();
            Complete("1");
        }

        public static void GetGameInfo()
        {
            var s = State;
            var numbers = new Dictionary<string, object>();
            foreach (var name in new[] { "loginDay", "loginType", "userLevel", "hongbaoCoin", "videoNum", "gateLevel" })
                numbers[name] = s.Numbers.TryGetValue(name, out int v) ? v : 0;
            numbers["createdAt"] = s.CreatedAt;
            numbers["updatedAt"] = s.UpdatedAt;
            numbers["gameData"] = s.GameData ?? "";
            Complete(JsonConvert.SerializeObject(new
            {
                hongbaoSpeed = s.HongbaoSpeed.Select(p => new { waKey = p.Key, hongbaoSpeed = p.Value }),
                numericCalculate = numbers
            }));
        }

        public static void WeixinTixianV2(string key = null)
        {
            if (string.IsNullOrEmpty(key))
            {
                Faild("0:缺少提现key");
                return;
            }
            if (State.Paid.ContainsKey(key))
            {
                Faild("402:重复提现");
                return;
            }
            State.Paid[key] = 1;
            Save();
            GameActivity.Print("wechat: paid " + key);
            Complete("1");
        }

        public static void WeixinTixianHistory()
        {
            Complete(JsonConvert.SerializeObject(new { data = State.Paid.Select(p => new { waKey = p.Key, fee = Fee, count = p.Value }) }));
        }
    }
}
