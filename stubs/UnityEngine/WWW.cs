// Stand-in for Unity's WWW: a real HTTP GET or file read in the background; the host can point URL prefixes elsewhere.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        static readonly List<(string from, string to)> redirects = new List<(string, string)>();

        // Host side: URLs starting with `from` are fetched from `to` + the rest instead.
        public static void RedirectPrefix(string from, string to)
        {
            redirects.RemoveAll(r => r.from == from);
            if (to != null) redirects.Add((from, to));
        }

        volatile bool done;
        byte[] data;
        string err;
        Texture2D tex;

        public string url { get; }
        public bool isDone => done;
        /// <summary>
        /// Jumps from 0 to 1 here with no values between, unlike Unity, which reports the
        /// download's progress.
        /// </summary>
        public float progress => done ? 1f : 0f;
        public string error => done ? err : null;
        public byte[] bytes => done ? data ?? new byte[0] : new byte[0];
        public string text => done && data != null ? Encoding.UTF8.GetString(data).TrimStart('\uFEFF') : "";
        /// <summary>
        /// A blank 8x8 texture here, not decoded from the bytes as Unity's is.
        /// </summary>
        public Texture2D texture => tex ??= new Texture2D(8, 8);

        public WWW(string url)
        {
            this.url = url;
            string target = url ?? "";
            foreach (var (from, to) in redirects)
                if (target.StartsWith(from, StringComparison.Ordinal)) { target = to + target.Substring(from.Length); break; }
            // A local file is read at once; a web address in the background.
            if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                Task.Run(() => Fetch(target));
            else
                Fetch(target);
        }

        void Fetch(string target)
        {
            try
            {
                if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    using var resp = client.GetAsync(target).GetAwaiter().GetResult();
                    data = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!resp.IsSuccessStatusCode) err = $"{(int)resp.StatusCode} {resp.ReasonPhrase}";
                }
                else
                {
                    string path = target.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(target).LocalPath : target;
                    data = File.ReadAllBytes(path);
                }
            }
            catch (Exception e) { err = e.InnerException?.Message ?? e.Message; data = null; }
            finally { done = true; }
        }

        /// <summary>
        /// Empty here; Unity's Dispose aborts an unfinished request.
        /// </summary>
        public void Dispose() { }
    }
}
