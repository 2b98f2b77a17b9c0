/*
 * Gives the game a clock based on the server. Init starts a coroutine that fetches the time once,
 * either from the HTTP Date header or from a JSON millisecond timestamp. It then pins that time to
 * Time.realtimeSinceStartup. NowTime adds the real seconds elapsed since that pin.
 * ServerLoadTimeState publishes whether the fetch succeeded, and NowTimeListening publishes the
 * time once per second after a successful load. Until a load succeeds, NowTime counts from a
 * default DateTime.
 */
using System;
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;

namespace GameTime
{
    /// <summary>
    /// 服务器时间获取方式
    /// </summary>
    public enum GameUseTime
    {
        /// <summary>
        /// 服务器返回1970年起的毫秒时间戳
        /// </summary>
        Http_sample_1970,
        /// <summary>
        /// 读取服务器应答头的Date
        /// </summary>
        Http_normalBanGuide,
    }

    public enum GameClockServerLoadState
    {
        Success,
        Faild,
    }

    /// <summary>
    /// 游戏时间:以服务器时间为准,之后随帧循环走时
    /// </summary>
    public static class GameClock
    {
        const string TimeUrl = "https://cn.game.example/time";
        /// <summary>
        /// The server time and the realtimeSinceStartup reading taken when it arrived. Both are set
        /// together and then used by NowTime.
        /// </summary>
        static DateTime mServerTime;
        static float mServerTimeAt;

        /// <summary>
        /// 服务器时间加载状态,未返回前为null
        /// </summary>
        public static ReactiveProperty<GameClockServerLoadState?> ServerLoadTimeState = new ReactiveProperty<GameClockServerLoadState?>(null);
        /// <summary>
        /// 每秒推送一次当前时间
        /// </summary>
        public static ReactiveProperty<DateTime> NowTimeListening = new ReactiveProperty<DateTime>(DateTime.Now);
        /// <summary>
        /// 进入游戏时的服务器时间
        /// </summary>
        public static DateTime EnterGameTime { get; private set; }

        public static DateTime NowTime
        {
            // For example, server time 10:00:00 pinned at realtime 5.0 and read at 65.0 gives
            // 10:01:00. Real time keeps running regardless of Time.timeScale.
            get { return mServerTime.AddSeconds(Time.realtimeSinceStartup - mServerTimeAt); }
        }

        public static void Init(GameUseTime useTime)
        {
            PublickIEnumerator.Instace.StartCoroutine(IE_LoadServerTime(useTime));
        }

        static IEnumerator IE_LoadServerTime(GameUseTime useTime)
        {
            UnityWebRequest mRequest = UnityWebRequest.Get(TimeUrl);
            yield return mRequest.SendWebRequest();
            DateTime serverTime;
            // A network or HTTP error short-circuits before TryRead, so only a response with a
            // body or header that reads correctly counts as success.
            if (mRequest.isNetworkError || mRequest.isHttpError || !TryRead(mRequest, useTime, out serverTime))
            {
                ServerLoadTimeState.Value = GameClockServerLoadState.Faild;
                yield break;
            }
            mServerTime = serverTime;
            mServerTimeAt = Time.realtimeSinceStartup;
            EnterGameTime = serverTime;
            NowTimeListening.Value = serverTime;
            // The one-second tick starts only after a successful load, so listeners first get the
            // server value and then a new value every second.
            Observable.Interval(TimeSpan.FromSeconds(1)).Subscribe(_ => NowTimeListening.Value = NowTime);
            // Success is set last, so subscribers that react to it already see NowTime,
            // EnterGameTime and NowTimeListening filled in.
            ServerLoadTimeState.Value = GameClockServerLoadState.Success;
        }

        static bool TryRead(UnityWebRequest request, GameUseTime useTime, out DateTime time)
        {
            time = default(DateTime);
            // The Date header is in GMT. LocalDateTime converts it to the device's local time
            // zone.
            if (useTime == GameUseTime.Http_normalBanGuide)
            {
                DateTimeOffset date;
                if (!DateTimeOffset.TryParse(request.GetResponseHeader("Date"), out date)) return false;
                time = date.LocalDateTime;
                return true;
            }
            // The JSON path needs a timestamp key holding milliseconds since the Unix epoch. For
            // example, 1500 gives the epoch plus 1.5 seconds, shown in local time. long.Parse
            // throws on a value that is not an integer, which ends the coroutine before any state
            // is set.
            var json = LitJson.JsonMapper.ToObject(request.downloadHandler.text);
            if (!json.ContainsKey("timestamp")) return false;
            time = DateTimeOffset.FromUnixTimeMilliseconds(long.Parse(json["timestamp"].ToString())).LocalDateTime;
            return true;
        }
    }
}
