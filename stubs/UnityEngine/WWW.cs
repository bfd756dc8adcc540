// Stand-in for Unity's WWW and WWWForm: a real HTTP request (GET, or POST of a url-encoded form),
// made synchronously inside the constructor with a 5 s timeout, so a coroutine yielding it resumes
// on the next frame. The url's scheme, host and port are replaced by EngineLoop.ServerAddress
// (setting FIGHTCORPSE_SERVER): the address the game names is never contacted.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }

        public byte[] data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, string> kv in m_Fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Uri.EscapeDataString(kv.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    public sealed class WWW : IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        byte[] m_Bytes = new byte[0];

        public WWW(string url) { Send(url, null); }
        public WWW(string url, WWWForm form) { Send(url, form != null ? form.data : null); }
        public WWW(string url, byte[] postData) { Send(url, postData); }

        public string url { get; private set; }
        public bool isDone { get; private set; }
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get; private set; }
        public byte[] bytes { get { return m_Bytes; } }
        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();

        /// <summary>The url with its scheme, host and port replaced by the configured server.</summary>
        internal static string Redirect(string url)
        {
            Uri server = new Uri(EngineLoop.ServerAddress);
            Uri original;
            if (!Uri.TryCreate(url, UriKind.Absolute, out original)) return new Uri(server, url).ToString();
            UriBuilder b = new UriBuilder(original) { Scheme = server.Scheme, Host = server.Host, Port = server.Port };
            return b.Uri.ToString();
        }

        void Send(string requestUrl, byte[] postData)
        {
            url = requestUrl;
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, Redirect(requestUrl));
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                using (HttpResponseMessage response = s_Client.Send(request))
                {
                    m_Bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    foreach (var h in response.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    foreach (var h in response.Content.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e is System.Threading.Tasks.TaskCanceledException ? "Request timeout" : e.Message;
            }
            isDone = true;
        }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? string.Empty); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s ?? string.Empty); }

        /// <summary>
        /// This stub's Dispose does nothing, while Unity's Dispose aborts a request still in
        /// progress and frees its data.
        /// </summary>
        public void Dispose() { }
    }
}
