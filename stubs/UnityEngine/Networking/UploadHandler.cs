// Stand-in for UnityEngine.Networking.UploadHandler and UploadHandlerRaw: the body a request sends.
namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] p_data)
        {
            data = p_data;
        }
    }
}
