// Stand-in for android.os.Vibrator (activity.getSystemService("vibrator")): vibrate(milliseconds) is recorded.
using System;
using UnityEngine;

namespace Android
{
    public class Vibrator : AndroidStandIn
    {
        public static int Count;
        public static long LastMilliseconds;

        public override object Call(string method, object[] args)
        {
            if (method == "vibrate")
            {
                // Only counts the call. No device vibrates here.
                Count++;
                LastMilliseconds = args.Length > 0 ? Convert.ToInt64(args[0]) : 0;
            }
            return null;
        }
    }
}
