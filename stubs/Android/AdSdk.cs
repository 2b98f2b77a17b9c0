// Stand-in for the ad SDK on the phone: rewarded video (watched to its end), interstitial, banner, splash and
// message (native) ads, readiness, the ad settings per interstitial id (GetExtraParams), SDK config and Android id.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Android
{
    public static class AdSdk
    {
        const string Receiver = "AndroidControl";
        /// <summary>Ads shown, as "kind:id" (reward, interstitial, banner, splash, message).</summary>
        public static readonly List<string> Shown = new List<string>();
        public static bool BannerShown, MessageAdShown;
        public static long AppDuration;
        /// <summary>Ad settings for every interstitial id: first level it plays at, and play one in Interval requests (one digit each).</summary>
        public static int StartLevel = 2, Interval = 2;

        static void Show(string kind, string id)
        {
            Shown.Add(kind + ":" + id);
            GameActivity.Print("ad: " + kind + " " + id);
        }
        static void Answer(string method, string text) { GameActivity.Reply(Receiver, "OnMessage", method + "|" + text); }

        public static void ShowRewardVideo(string id)
        {
            Show("reward", id);
            GameActivity.Reply(Receiver, "OnRewardVideo", "complete");
            GameActivity.Reply(Receiver, "OnRewardVideo", "close");
        }
        public static void ShowInterstitial(string id) { Show("interstitial", id); }
        public static void ShowBanner(string key) { Show("banner", key); BannerShown = true; }
        public static void HideBanner() { BannerShown = false; }
        public static void ShowSplash(string key) { Show("splash", key); }
        public static void ShowMessageAdWithDPOnBottom(string id) { Show("message", id); MessageAdShown = true; }
        public static void HideMessageAd() { MessageAdShown = false; }
        public static void SetAppDuration(long milliseconds) { AppDuration = milliseconds; }
        public static void IsInterstitialReady() { Answer("IsInterstitialReady", "true"); }
        public static void IsRewardVideoReady() { Answer("IsRewardVideoReady", "true"); }
        public static void GetExtraParams(string key) { Answer("GetExtraParams", StartLevel + "," + Interval); }
        public static void GetSDKConfigInfo() { Answer("GetSDKConfigInfo", "{\"startLevel\":" + StartLevel + ",\"interval\":" + Interval + "}"); }
        public static void GetAndroidId() { Answer("GetAndroidId", AndroidId); }

        /// <summary>A stable id for this machine.</summary>
        public static string AndroidId
        {
            get { return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes("android-id:" + Environment.MachineName))).Substring(0, 16).ToLowerInvariant(); }
        }
    }
}
