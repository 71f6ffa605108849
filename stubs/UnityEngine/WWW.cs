// Stand-in for the Unity engine API (WWW, WWWForm): a plain replacement written from the game's callers; the request runs in the background with HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    // A GET (or, with a form, a POST as application/x-www-form-urlencoded); yield it in a coroutine to wait until it is done.
    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        static int s_Pending;
        internal static bool AnyPending => System.Threading.Volatile.Read(ref s_Pending) > 0;

        readonly string m_Url;
        volatile bool m_Done;
        volatile float m_Progress;
        string m_Error;
        string m_Text = "";
        byte[] m_Bytes = new byte[0];

        public WWW(string url) : this(url, (WWWForm)null) { }

        public WWW(string url, WWWForm form)
        {
            m_Url = url;
            System.Threading.Interlocked.Increment(ref s_Pending);
            Task.Run(() => Fetch(form));
        }

        public string url => m_Url;
        public bool isDone => m_Done;
        public float progress => m_Done ? 1f : m_Progress;
        public string error => m_Done ? m_Error : null;
        public string text => m_Done ? m_Text : "";
        public byte[] bytes => m_Done ? m_Bytes : new byte[0];
        public override bool keepWaiting => !m_Done;

        async Task Fetch(WWWForm form)
        {
            try
            {
                if (m_Url != null && m_Url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    m_Bytes = File.ReadAllBytes(new Uri(m_Url).LocalPath);
                }
                else
                {
                    HttpResponseMessage resp = form == null
                        ? await s_Client.GetAsync(m_Url)
                        : await s_Client.PostAsync(m_Url, new FormUrlEncodedContent(form.m_Fields));
                    m_Progress = 0.5f;
                    byte[] body = await resp.Content.ReadAsByteArrayAsync();
                    if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    else m_Bytes = body;
                }
                if (m_Error == null) m_Text = System.Text.Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF');
            }
            catch (Exception e)
            {
                m_Error = e is TaskCanceledException ? "Request timeout" : e.Message;
                m_Bytes = new byte[0];
                m_Text = "";
            }
            finally
            {
                m_Done = true;
                System.Threading.Interlocked.Decrement(ref s_Pending);
            }
        }

        /// <summary>
        /// Empty in this stub, so the background fetch keeps running and still stores its result,
        /// unlike Unity, where Dispose aborts an unfinished request and frees it.
        /// </summary>
        public void Dispose() { }
    }
}
