// Stand-in for the cross-promotion ad server (a remote web service, not available here): serves the ad list and blank PNG images on 127.0.0.1.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace CrossPromoServer
{
    public sealed class AdServer : IDisposable
    {
        readonly string dataFile;
        HttpListener listener;

        // dataFile null: the crosspromo.json shipped next to the assembly.
        public AdServer(string dataFile = null)
        {
            this.dataFile = dataFile ?? Path.Combine(AppContext.BaseDirectory, "CrossPromoServer", "crosspromo.json");
        }

        public string BaseUrl { get; private set; }
        public string AdUrl => BaseUrl + "ads";

        public void Start()
        {
            if (listener != null) return;
            for (int attempt = 0; listener == null; attempt++)
            {
                // Take a free port, then listen on it (retry if something took it in between).
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                var l = new HttpListener();
                l.Prefixes.Add($"http://127.0.0.1:{port}/");
                try { l.Start(); }
                catch (HttpListenerException) when (attempt < 10) { l.Close(); continue; }
                BaseUrl = $"http://127.0.0.1:{port}/";
                listener = l;
            }
            var running = listener;
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext ctx;
                    try { ctx = running.GetContext(); } catch { return; }
                    ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
                }
            }) { IsBackground = true, Name = "CrossPromoServer" }.Start();
        }

        void Handle(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            var res = ctx.Response;
            string path = req.Url.AbsolutePath;
            Console.WriteLine($"CrossPromoServer: {req.HttpMethod} {path}");
            try
            {
                byte[] body;
                if (req.HttpMethod == "POST" && path == "/ads")
                {
                    using (var r = new StreamReader(req.InputStream)) r.ReadToEnd(); // the form (appId) chooses nothing here
                    var json = JObject.Parse(File.ReadAllText(dataFile));
                    foreach (var p in json.Descendants().OfType<JProperty>().Where(p => p.Name == "image" && p.Value.Type == JTokenType.String).ToList())
                        p.Value = BaseUrl + "images/" + (string)p.Value;
                    body = Encoding.UTF8.GetBytes(json.ToString());
                    res.ContentType = "application/json";
                }
                else if (req.HttpMethod == "GET" && path.StartsWith("/images/") && path.Length > 8)
                {
                    body = BlankPng;
                    res.ContentType = "image/png";
                }
                else
                {
                    res.StatusCode = 404;
                    body = Encoding.UTF8.GetBytes("Not Found");
                }
                res.ContentLength64 = body.Length;
                res.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception e)
            {
                Console.WriteLine($"CrossPromoServer: error {e.Message}");
                try { res.StatusCode = 500; } catch { }
            }
            finally { try { res.Close(); } catch { } }
        }

        public void Dispose()
        {
            var l = listener;
            listener = null;
            if (l == null) return;
            try { l.Stop(); l.Close(); } catch (ObjectDisposedException) { }
        }

        // A 64x64 white RGB PNG: signature, IHDR, zlib IDAT (filter byte 0 per row), IEND.
        static readonly byte[] BlankPng = MakePng(64, 64);

        static byte[] MakePng(int w, int h)
        {
            var ms = new MemoryStream();
            ms.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var ihdr = new byte[13];
            BigEndian(ihdr, 0, (uint)w);
            BigEndian(ihdr, 4, (uint)h);
            ihdr[8] = 8; // bit depth; colour type 2 (RGB), no interlace
            ihdr[9] = 2;
            Chunk(ms, "IHDR", ihdr);
            var raw = new byte[h * (1 + w * 3)];
            for (int y = 0; y < h; y++)
                for (int i = 1; i <= w * 3; i++) raw[y * (1 + w * 3) + i] = 0xFF;
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw);
            Chunk(ms, "IDAT", z.ToArray());
            Chunk(ms, "IEND", Array.Empty<byte>());
            return ms.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[12 + data.Length];
            BigEndian(b, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
            data.CopyTo(b, 8);
            BigEndian(b, 8 + data.Length, Crc32(b, 4, 4 + data.Length));
            s.Write(b);
        }

        static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        // CRC-32 (polynomial 0xEDB88320) over chunk type and data.
        static uint Crc32(byte[] b, int start, int count)
        {
            uint c = 0xFFFFFFFF;
            for (int i = start; i < start + count; i++)
            {
                c ^= b[i];
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return ~c;
        }
    }
}
