// Part of the engine stand-in's networking: the game's outside web servers can't be had, so a request to any host but
// this machine is answered from the folder web/<host>/<path> under Application.persistentDataPath (404 when absent).
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal sealed class WebFolderHandler : HttpClientHandler
    {
        protected override HttpResponseMessage Send(HttpRequestMessage p_request, CancellationToken p_cancel)
        {
            return p_request.RequestUri.IsLoopback ? base.Send(p_request, p_cancel) : FromFolder(p_request);
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage p_request, CancellationToken p_cancel)
        {
            return p_request.RequestUri.IsLoopback ? base.SendAsync(p_request, p_cancel) : Task.FromResult(FromFolder(p_request));
        }

        private static HttpResponseMessage FromFolder(HttpRequestMessage p_request)
        {
            string path = Path.Combine(Application.persistentDataPath, "web", p_request.RequestUri.Host, p_request.RequestUri.AbsolutePath.TrimStart('/'));
            if (p_request.Method != HttpMethod.Get || !File.Exists(path))
            {
                return new HttpResponseMessage(HttpStatusCode.NotFound) { RequestMessage = p_request, Content = new ByteArrayContent(new byte[0]) };
            }
            return new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = p_request, Content = new ByteArrayContent(File.ReadAllBytes(path)) };
        }
    }
}
