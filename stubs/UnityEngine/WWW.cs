// Stand-in for the Unity engine's WWW, WWWForm and coroutine waits. WWW does real HTTP; it
// finishes its request when made, and a coroutine that yields it resumes on the next frame.
using System;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW
    {
        /// <summary>
        /// Requests here give up after 10 seconds and set error, while Unity's WWW has no timeout
        /// and keeps waiting.
        /// </summary>
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public WWW(string url) : this(url, (HttpContent)null)
        {
        }

        public WWW(string url, byte[] postData) : this(url, new ByteArrayContent(postData))
        {
        }

        public WWW(string url, WWWForm form) : this(url, form.content)
        {
        }

        private WWW(string url, HttpContent body)
        {
            try
            {
                HttpResponseMessage response = body == null ? client.GetAsync(url).Result : client.PostAsync(url, body).Result;
                bytes = response.Content.ReadAsByteArrayAsync().Result;
                if (!response.IsSuccessStatusCode)
                {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
            isDone = true;
        }

        public bool isDone { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public int size { get { return bytes == null ? 0 : bytes.Length; } }
        public string text { get { return bytes == null ? null : Encoding.UTF8.GetString(bytes); } }
    }

    /// <summary>A multipart form, as Unity posts it.</summary>
    public class WWWForm
    {
        internal readonly MultipartFormDataContent content = new MultipartFormDataContent();

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = "file.dat")
        {
            content.Add(new ByteArrayContent(contents), fieldName, fileName);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }
}
