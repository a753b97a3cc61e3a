// Stand-in for UnityEngine.WWW: a real HTTP GET that runs while the game goes on; a coroutine yielding it resumes when it is done.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient s_client = new HttpClient() { Timeout = TimeSpan.FromSeconds(30) };
        private readonly Task<(byte[] Bytes, string Error)> m_request;

        public WWW(string p_url)
        {
            m_request = Fetch(p_url);
        }

        private static async Task<(byte[], string)> Fetch(string p_url)
        {
            try
            {
                using (HttpResponseMessage response = await s_client.GetAsync(p_url))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync();
                    string error = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
                    Debug.Log("[WWW] GET " + p_url + ": " + (error ?? ((int)response.StatusCode).ToString()));
                    return (body, error);
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is InvalidOperationException)
            {
                Debug.Log("[WWW] GET " + p_url + ": " + e.Message);
                return (new byte[0], e.Message);
            }
        }

        public bool isDone
        {
            get { return m_request.IsCompleted; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        /// <summary>Null or empty when the request succeeded; reading it before the request is done waits for it.</summary>
        public string error
        {
            get { return m_request.Result.Error; }
        }

        public byte[] bytes
        {
            get { return m_request.Result.Bytes; }
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(bytes); }
        }

        /// <summary>A texture of the PNG's size; null when the answer is not a PNG.</summary>
        public Texture2D texture
        {
            get
            {
                byte[] data = bytes;
                bool png = data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G';
                if (!png)
                {
                    return null;
                }
                int width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                int height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return new Texture2D(width, height, TextureFormat.RGB24, false);
            }
        }

        public void Dispose()
        {
        }
    }
}
