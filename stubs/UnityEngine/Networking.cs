// Stand-in for UnityEngine.Networking (UnityWebRequest, DownloadHandler) and UnityEngine.WWW: real HTTP with
// HttpClient, sent synchronously when the request starts; GAME_SERVER (an origin) replaces every URL's scheme and
// host; the result becomes visible on the next frame (Engine.Post), so the frame loop never waits on the clock.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Both request types go through WebClient.Send, which blocks its caller for the whole round
    /// trip and returns a Reply. Each caller then posts one closure that copies the Reply into its
    /// own fields and sets isDone, so no result is visible until Engine runs that closure.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        readonly Dictionary<string, string> mHeaders = new Dictionary<string, string>();
        Dictionary<string, string> mResponseHeaders;
        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone { get; private set; }
        public Result result { get; private set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get { return result == Result.ConnectionError; } }
        public bool isHttpError { get { return result == Result.ProtocolError; } }

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() }; }

        public void SetRequestHeader(string name, string value) { mHeaders[name] = value; }
        public string GetResponseHeader(string name) { return mResponseHeaders != null && mResponseHeaders.TryGetValue(name, out var v) ? v : null; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation(this);
            var reply = WebClient.Send(url, method, mHeaders, timeout);
            Engine.Post(() =>
            {
                responseCode = reply.Code; error = reply.Error; result = reply.Result; mResponseHeaders = reply.Headers;
                if (downloadHandler != null) downloadHandler.data = reply.Data;
                isDone = true;
                op.Complete();
            });
            return op;
        }

        /// <summary>
        /// Empty here, so disposing neither aborts the request nor stops the completion already
        /// queued, unlike Unity, where Dispose aborts an unfinished request.
        /// </summary>
        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; }
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
    }

    public class DownloadHandler : IDisposable
    {
        public byte[] data { get; internal set; }
        public string text { get { return data == null ? "" : System.Text.Encoding.UTF8.GetString(data); } }
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    /// <summary>The one HTTP client behind UnityWebRequest and WWW.</summary>
    internal static class WebClient
    {
        internal struct Reply { public long Code; public byte[] Data; public string Error; public UnityWebRequest.Result Result; public Dictionary<string, string> Headers; }

        static readonly HttpClient mClient = new HttpClient();

        internal static Reply Send(string url, string method, Dictionary<string, string> headers, int timeoutSeconds)
        {
            try
            {
                var uri = new Uri(url);
                string server = Environment.GetEnvironmentVariable("GAME_SERVER");
                if (!string.IsNullOrEmpty(server)) uri = new Uri(server.TrimEnd('/') + uri.PathAndQuery);
                var message = new HttpRequestMessage(new HttpMethod(method), uri);
                // Headers go only into the request-header collection, where HttpClient refuses
                // content headers such as Content-Type without raising an error, so they are
                // silently dropped; Unity sends them.
                if (headers != null) foreach (var h in headers) message.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using var cancel = new CancellationTokenSource(timeoutSeconds > 0 ? TimeSpan.FromSeconds(timeoutSeconds) : Timeout.InfiniteTimeSpan);
                using var response = mClient.Send(message, cancel.Token);
                var reply = new Reply { Code = (int)response.StatusCode, Data = response.Content.ReadAsByteArrayAsync(cancel.Token).GetAwaiter().GetResult() };
                reply.Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var h in response.Headers.Concat(response.Content.Headers)) reply.Headers[h.Key] = string.Join(", ", h.Value);
                if (reply.Code >= 400) { reply.Result = UnityWebRequest.Result.ProtocolError; reply.Error = "HTTP/1.1 " + reply.Code + " " + response.ReasonPhrase; }
                else reply.Result = UnityWebRequest.Result.Success;
                return reply;
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException || e is UriFormatException)
            {
                string error = e is OperationCanceledException ? "Request timeout" : e is UriFormatException ? "Malformed URL"
                    : (e as HttpRequestException).HttpRequestError == HttpRequestError.NameResolutionError ? "Cannot resolve destination host" : "Cannot connect to destination host";
                return new Reply { Error = error, Result = UnityWebRequest.Result.ConnectionError, Data = new byte[0] };
            }
        }
    }
}

namespace UnityEngine
{
    /// <summary>The old WWW download: a yieldable request whose results appear on the frame after it was made.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public string url { get; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        public override bool keepWaiting { get { return !isDone; } }

        public WWW(string url)
        {
            this.url = url;
            var reply = Networking.WebClient.Send(url, "GET", null, 0);
            Engine.Post(() => { bytes = reply.Data ?? new byte[0]; error = reply.Error; isDone = true; });
        }

        /// <summary>Blank art of the downloaded image's size (read from a PNG header), 8x8 otherwise.</summary>
        public Texture2D texture
        {
            get
            {
                bool png = bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
                return png ? new Texture2D(BigEndian(16), BigEndian(20)) : new Texture2D(8, 8);
            }
        }

        int BigEndian(int at) { return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3]; }

        public void Dispose() { }
    }
}
