// Stand-in for the Unity engine: WWW (files read, http GETs through HttpClient in the background),
// JsonUtility (public fields through System.Text.Json) and Ping (System.Net.NetworkInformation.Ping
// in the background).
using System;
using System.IO;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    // A local path or file:// URL is read at once; http(s) is fetched in the background. A coroutine
    // that yields it resumes once it is done. On failure error is set and bytes and text are empty.
    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient();
        private volatile bool done;
        private byte[] data = new byte[0];
        private string err;
        private volatile float prog;

        public string url { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                Task.Run(Download);
                return;
            }
            try { data = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url); }
            catch (Exception e) { err = e.Message; }
            prog = 1;
            done = true;
        }

        private async Task Download()
        {
            try
            {
                using (HttpResponseMessage resp = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
                {
                    if (!resp.IsSuccessStatusCode)
                        err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    else
                    {
                        long len = resp.Content.Headers.ContentLength ?? 0;
                        MemoryStream ms = new MemoryStream();
                        Stream s = await resp.Content.ReadAsStreamAsync();
                        byte[] buf = new byte[16384];
                        int n;
                        while ((n = await s.ReadAsync(buf, 0, buf.Length)) > 0)
                        {
                            ms.Write(buf, 0, n);
                            if (len > 0) prog = (float)ms.Length / len;
                        }
                        data = ms.ToArray();
                    }
                }
            }
            catch (Exception e) { err = e.Message; }
            prog = 1;
            done = true;
        }

        public void Dispose() { }   // nothing native to release here
        public bool isDone { get { return done; } }
        public float progress { get { return prog; } }
        public string error { get { return done ? err : null; } }
        public byte[] bytes { get { return done && err == null ? data : new byte[0]; } }
        public string text
        {
            get
            {
                byte[] b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
    }

    // time is the round trip in ms once isDone; a host that never answers leaves isDone false.
    public sealed class Ping
    {
        private readonly System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
        private volatile bool done;
        private int ms = -1;

        public Ping(string address)
        {
            ip = address;
            Task.Run(async () =>
            {
                try
                {
                    PingReply reply = await ping.SendPingAsync(address, 4000);
                    if (reply.Status != IPStatus.Success) return;
                    ms = (int)reply.RoundtripTime;
                    done = true;
                }
                catch (Exception) { }
            });
        }

        public string ip { get; private set; }
        public bool isDone { get { return done; } }
        public int time { get { return done ? ms : -1; } }
        public void DestroyPing() { ping.Dispose(); }
    }
}
