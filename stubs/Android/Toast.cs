// Stand-in for android.widget.Toast: makeText(context, text, duration).show(), on the UI thread, writes "toast: <text>" to stdout.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
    [JavaClass("android.widget.Toast")]
    public class Toast : AndroidStandIn
    {
        public static readonly List<string> Shown = new List<string>();
        string mText;

        public override object CallStatic(string method, object[] args)
        {
            // As on Android, a toast made on a thread without a Looper (the engine's) throws.
            if (method == "makeText" && !GameActivity.OnUiThread) throw new InvalidOperationException("Can't toast on a thread that has not called Looper.prepare()");
            return method == "makeText" ? new Toast { mText = Convert.ToString(args[1]) } : null;
        }

        public override object Call(string method, object[] args)
        {
            if (method == "show")
            {
                Shown.Add(mText);
                GameActivity.Print("toast: " + mText);
            }
            return null;
        }
    }
}
