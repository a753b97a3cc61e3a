// Stand-in for UnityEngine.Networking.DownloadHandler and DownloadHandlerBuffer: the body a request received.
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; private set; }

        public string text
        {
            get { return data == null ? null : Encoding.UTF8.GetString(data); }
        }

        internal void Receive(byte[] p_data)
        {
            data = p_data;
        }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }
}
