// Stand-in for Umeng analytics on the phone: keeps every event the game sends.
using System.Collections.Generic;

namespace Android
{
    public static class Umeng
    {
        /// <summary>Events received, in order: (event id, value or null).</summary>
        public static readonly List<KeyValuePair<string, string>> Events = new List<KeyValuePair<string, string>>();

        public static void UmengOnEvent(string id, string value = null)
        {
            lock (Events) Events.Add(new KeyValuePair<string, string>(id, value));
        }
    }
}
