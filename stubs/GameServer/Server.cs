// Stand-in for the game's HTTP server: the start-button switch (/param/get), the server time (/time) and the
// players' avatars (/avatar.png), listening on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace GameServer
{
    public class Server
    {
        /// <summary>The server's own settings, answered by /param/get?key=...</summary>
        public readonly Dictionary<string, string> Params = new Dictionary<string, string> { { "wsbgt_loading_startbtn", "1" } };
        /// <summary>The server's clock.</summary>
        public Func<DateTime> Clock = () => DateTime.UtcNow;
        public string Origin { get; private set; }
        HttpListener mListener;

        public void Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Origin = "http://127.0.0.1:" + port;
            mListener = new HttpListener();
            mListener.Prefixes.Add(Origin + "/");
            mListener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            mListener.Close();
        }

        void Serve()
        {
            while (mListener.IsListening)
            {
                HttpListenerContext context;
                try { context = mListener.GetContext(); } catch (Exception) { return; }
                byte[] body;
                string type = "application/json";
                switch (context.Request.Url.AbsolutePath)
                {
                    case "/param/get":
                        string key = context.Request.QueryString["key"] ?? "";
                        lock (Params)
                        {
                            Params.TryGetValue(key, out string value);
                            body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { paramName = key, paramValue = value ?? "", remark = "" }));
                        }
                        break;
                    case "/time":
                        body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { timestamp = new DateTimeOffset(Clock()).ToUnixTimeMilliseconds() }));
                        break;
                    case "/avatar.png":
                        type = "image/png";
                        body = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");
                        break;
                    default:
                        context.Response.StatusCode = 404;
                        body = new byte[0];
                        break;
                }
                context.Response.ContentType = type;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
