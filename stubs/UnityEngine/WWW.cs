// Stand-in for UnityEngine's WWW and WWWForm (Unity engine, not available here): real HTTP GET/POST through HttpClient.
// Frames run faster than real time, so a coroutine waiting on a request holds its frame until the response (10 s at most).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done;
        readonly ManualResetEventSlim finished = new ManualResetEventSlim();
        Texture2D tex;

        // null on success; the exception message, or "<code> <reason>" for an HTTP error status.
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string text { get; private set; } = "";
        public override bool keepWaiting => !done;

        // A Texture2D sized from the PNG header of the response (8x8 when it is not a PNG).
        public Texture2D texture
        {
            get
            {
                if (!done) return null;
                if (tex == null) { tex = new Texture2D(8, 8); tex.LoadImage(bytes); }
                return tex;
            }
        }

        public WWW(string url) : this(url, (byte[])null) { }
        // With postData: POST as application/x-www-form-urlencoded; otherwise GET.
        public WWW(string url, byte[] postData)
        {
            var token = cancel.Token;
            Task.Run(async () =>
            {
                try
                {
                    using var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                    if (postData != null)
                    {
                        req.Content = new ByteArrayContent(postData);
                        req.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    }
                    using var res = await client.SendAsync(req, token);
                    bytes = await res.Content.ReadAsByteArrayAsync(token);
                    text = Encoding.UTF8.GetString(bytes);
                    if (!res.IsSuccessStatusCode) error = $"{(int)res.StatusCode} {res.ReasonPhrase}";
                }
                catch (Exception e) { error = e.Message; }
                done = true;
                finished.Set();
            });
        }

        internal void WaitForResponse() => finished.Wait(10000);

        public void Dispose() { cancel.Cancel(); }
    }

    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));

        // URL-encoded "a=1&b=2".
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var f in fields)
                    sb.Append(sb.Length > 0 ? "&" : "").Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }
}
