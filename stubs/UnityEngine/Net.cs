// Stand-in for the game engine's WWW and WWWForm: real HTTP through HttpClient. Requests for the
// hosts written in the scripts go to the server set by GAME_SERVER (the server stand-in here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// WWWForm turns its fields and binary parts into URL-encoded or multipart content, and WWW
    /// sends its request from the constructor on one shared HttpClient, answering empty values
    /// until that task completes.
    /// </summary>
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        internal readonly List<KeyValuePair<string, byte[]>> binaries = new List<KeyValuePair<string, byte[]>>();

        public Dictionary<string, string> headers { get; private set; } = new Dictionary<string, string>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddBinaryData(string fieldName, byte[] contents) { binaries.Add(new KeyValuePair<string, byte[]>(fieldName, contents)); }

        internal HttpContent content()
        {
            string type;
            headers.TryGetValue("Content-Type", out type);
            if (binaries.Count == 0 && (type == null || !type.StartsWith("multipart")))
                return new FormUrlEncodedContent(fields);
            MultipartFormDataContent multi = new MultipartFormDataContent();
            foreach (var f in fields) multi.Add(new StringContent(f.Value ?? string.Empty), f.Key);
            foreach (var b in binaries)
            {
                ByteArrayContent part = new ByteArrayContent(b.Value);
                part.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                multi.Add(part, b.Key, b.Key + ".dat");
            }
            return multi;
        }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        static readonly string[] SCRIPT_HOSTS = { "api.example", "staging.api.example", "info.example", "info-debug.example" };

        readonly Task m_Task;
        byte[] m_Bytes = new byte[0];
        string m_Error;

        public string url { get; private set; }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, mapped(url));
            if (form != null)
            {
                request.Content = form.content();
                foreach (var h in form.headers)
                    if (h.Key != "Content-Type") request.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            m_Task = send(request);
        }

        /// <summary>The URL with a host written in the scripts replaced by the server setting.</summary>
        static string mapped(string url)
        {
            Uri uri = new Uri(url);
            if (!SCRIPT_HOSTS.Contains(uri.Host)) return url;
            return "http://" + Settings.server + uri.PathAndQuery;
        }

        async Task send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await s_Client.SendAsync(request).ConfigureAwait(false))
                {
                    m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if ((int)response.StatusCode >= 400) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
        }

        public bool isDone { get { return m_Task.IsCompleted; } }
        /// <summary>
        /// This gives a fixed 0.5 until the request is done, unlike Unity, which reports the real
        /// download progress.
        /// </summary>
        public float progress { get { return isDone ? 1.0f : 0.5f; } }
        public string error { get { return isDone ? m_Error : null; } }
        public byte[] bytes { get { return isDone ? m_Bytes : new byte[0]; } }
        public string text { get { return isDone ? Encoding.UTF8.GetString(m_Bytes) : string.Empty; } }
        /// <summary>
        /// This does nothing, so a running request goes on, unlike Unity, whose Dispose aborts an
        /// unfinished download.
        /// </summary>
        public void Dispose() { }
    }
}
