// Stand-in for the game's web servers, over HTTP on 127.0.0.1: the leaderboard (behind Branevia.hcapi), race times kept in memory,
// and the promo's content, the files of the data folder's promo/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace LeaderboardServerStandIn
{
    /// <summary>
    /// POST /scores with a SetScoreRequest JSON keeps the best (lowest) time per track and facebook id;
    /// GET /scores?track=ID answers that track's times, best first; GET /promo/NAME answers the file promo/NAME of the data folder.
    /// </summary>
    public sealed class LeaderboardServer
    {
        private const string SCORES_PATH = "/scores";
        private const string PROMO_PATH = "/promo/";

        private readonly HttpListener m_listener;
        private readonly Thread m_thread;
        private readonly Dictionary<string, Dictionary<string, long>> m_times = new Dictionary<string, Dictionary<string, long>>();

        private LeaderboardServer(HttpListener p_listener, int p_port)
        {
            m_listener = p_listener;
            Port = p_port;
            m_thread = new Thread(Listen) { IsBackground = true, Name = "LeaderboardServer" };
            m_thread.Start();
        }

        /// <summary>The port the server listens on.</summary>
        public int Port { get; }

        /// <summary>Starts a server on 127.0.0.1 at the port; 0 picks a free one.</summary>
        public static LeaderboardServer Start(int p_port)
        {
            for (int attempt = 0; ; attempt++)
            {
                int port = p_port != 0 ? p_port : FreePort();
                HttpListener listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try
                {
                    listener.Start();
                    return new LeaderboardServer(listener, port);
                }
                catch (HttpListenerException) when (p_port == 0 && attempt < 5)
                {
                    // The free port was taken in the meantime: pick another.
                    listener.Close();
                }
            }
        }

        /// <summary>Stops listening and waits for the listening thread to end.</summary>
        public void Stop()
        {
            m_listener.Close();
            m_thread.Join();
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = m_listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        /// <summary>Answers one request on a pool thread; a client gone or a server stopped meanwhile ends it quietly.</summary>
        private void Answer(HttpListenerContext p_context)
        {
            try
            {
                Respond(p_context);
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is IOException)
            {
            }
        }

        private void Respond(HttpListenerContext p_context)
        {
            HttpListenerRequest request = p_context.Request;
            if (request.Url.AbsolutePath.StartsWith(PROMO_PATH))
            {
                string path = Path.Combine(UnityEngine.Application.persistentDataPath, "promo", Path.GetFileName(request.Url.AbsolutePath));
                bool found = File.Exists(path);
                Send(p_context, found ? 200 : 404, found ? File.ReadAllBytes(path) : new byte[0], "application/octet-stream");
                return;
            }
            int status;
            JsonObject answer;
            if (request.Url.AbsolutePath != SCORES_PATH)
            {
                status = 404;
                answer = Message(false, "no such path: " + request.Url.AbsolutePath);
            }
            else if (request.HttpMethod == "POST")
            {
                string body;
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                answer = SetScore(body, out status);
            }
            else if (request.HttpMethod == "GET")
            {
                answer = Scores(request.QueryString["track"], out status);
            }
            else
            {
                status = 405;
                answer = Message(false, "method not allowed: " + request.HttpMethod);
            }

            Send(p_context, status, Encoding.UTF8.GetBytes(answer.ToJsonString()), "application/json");
        }

        private static void Send(HttpListenerContext p_context, int p_status, byte[] p_data, string p_type)
        {
            p_context.Response.StatusCode = p_status;
            p_context.Response.ContentType = p_type;
            p_context.Response.ContentLength64 = p_data.Length;
            p_context.Response.OutputStream.Write(p_data, 0, p_data.Length);
            p_context.Response.Close();
        }

        private JsonObject SetScore(string p_body, out int p_status)
        {
            p_status = 400;
            JsonObject json;
            try
            {
                json = JsonNode.Parse(p_body) as JsonObject;
            }
            catch (JsonException)
            {
                return Message(false, "body is not JSON");
            }
            if (json == null)
            {
                return Message(false, "body is not a JSON object");
            }
            string fbid = Text(json, "fbid");
            string track = Text(json, "track");
            if (string.IsNullOrEmpty(fbid))
            {
                return Message(false, "missing fbid");
            }
            if (string.IsNullOrEmpty(track))
            {
                return Message(false, "missing track");
            }
            if (!(json["time"] is JsonValue timeValue) || !timeValue.TryGetValue(out long time) || time < 0)
            {
                return Message(false, "missing time");
            }

            long best;
            bool improved;
            lock (m_times)
            {
                if (!m_times.TryGetValue(track, out Dictionary<string, long> times))
                {
                    times = new Dictionary<string, long>();
                    m_times[track] = times;
                }
                improved = !times.TryGetValue(fbid, out best) || time < best;
                if (improved)
                {
                    times[fbid] = time;
                    best = time;
                }
            }
            p_status = 200;
            JsonObject answer = Message(true, improved ? "best time stored" : "best time kept");
            answer["time"] = best;
            return answer;
        }

        private JsonObject Scores(string p_track, out int p_status)
        {
            if (string.IsNullOrEmpty(p_track))
            {
                p_status = 400;
                return Message(false, "missing track");
            }
            JsonArray scores = new JsonArray();
            lock (m_times)
            {
                if (m_times.TryGetValue(p_track, out Dictionary<string, long> times))
                {
                    foreach (KeyValuePair<string, long> entry in times.OrderBy(t => t.Value).ThenBy(t => t.Key, StringComparer.Ordinal))
                    {
                        scores.Add(new JsonObject { ["fbid"] = entry.Key, ["time"] = entry.Value });
                    }
                }
            }
            p_status = 200;
            return new JsonObject { ["success"] = true, ["track"] = p_track, ["scores"] = scores };
        }

        private static string Text(JsonObject p_json, string p_key)
        {
            return p_json[p_key] is JsonValue value && value.TryGetValue(out string text) ? text : null;
        }

        private static JsonObject Message(bool p_success, string p_message)
        {
            return new JsonObject { ["success"] = p_success, ["message"] = p_message };
        }
    }
}
