// Stand-in for UnityEngine.Networking.UnityWebRequest: makes real HTTP requests; the request is done when SendWebRequest returns.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Sends each request synchronously through one shared HttpClient, so the returned operation is
    /// already done, with its status, body and error set. A status of 400 or above sets
    /// isHttpError; a transport failure or a timeout sets isNetworkError instead. chunkedTransfer
    /// and useHttpContinue are stored but never used.
    /// </summary>
    public class UnityWebRequest
    {
        private static readonly HttpClient s_client = new HttpClient();
        private readonly Dictionary<string, string> m_headers = new Dictionary<string, string>();
        private WWWForm m_form;

        public UnityWebRequest(string p_url)
        {
            url = p_url;
        }

        public static UnityWebRequest Get(string p_url)
        {
            return new UnityWebRequest(p_url) { downloadHandler = new DownloadHandlerBuffer() };
        }

        public static UnityWebRequest Post(string p_url, WWWForm p_form)
        {
            return new UnityWebRequest(p_url) { method = "POST", m_form = p_form, downloadHandler = new DownloadHandlerBuffer() };
        }

        public string url { get; }
        public string method { get; set; } = "GET";
        public int timeout { get; set; }
        public bool chunkedTransfer { get; set; }
        public bool useHttpContinue { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public bool isDone { get; private set; }

        public void SetRequestHeader(string p_name, string p_value)
        {
            m_headers[p_name] = p_value;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), url) { Content = Body() };
            foreach (KeyValuePair<string, string> header in m_headers)
            {
                if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                {
                    request.Content.Headers.Remove(header.Key);
                    request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            try
            {
                // A timeout of 0 means 100 seconds here, whereas the engine treats 0 as no
                // timeout.
                using (System.Threading.CancellationTokenSource cancel = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(timeout > 0 ? timeout : 100)))
                using (HttpResponseMessage response = s_client.Send(request, cancel.Token))
                {
                    responseCode = (long)response.StatusCode;
                    byte[] body = response.Content.ReadAsByteArrayAsync().Result;
                    downloadHandler?.Receive(body);
                    isHttpError = responseCode >= 400;
                    error = isHttpError ? "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase : null;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException)
            {
                isNetworkError = true;
                error = e.Message;
            }
            Debug.Log("[UnityWebRequest] " + method + " " + url + ": " + (error ?? responseCode.ToString()));
            isDone = true;
            return new UnityWebRequestAsyncOperation(this);
        }

        private HttpContent Body()
        {
            if (uploadHandler != null)
            {
                ByteArrayContent raw = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
                if (uploadHandler.contentType != null)
                {
                    raw.Headers.ContentType = MediaTypeHeaderValue.Parse(uploadHandler.contentType);
                }
                return raw;
            }
            if (m_form == null)
            {
                return null;
            }
            MultipartFormDataContent multipart = new MultipartFormDataContent();
            m_form.m_files.ForEach(f => multipart.Add(new ByteArrayContent(f.Data), f.Name, f.FileName));
            return multipart;
        }
    }
}
