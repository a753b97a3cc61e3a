// Stand-in for UnityEngine.Networking.UnityWebRequestAsyncOperation: the sending of a request.
namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest p_request)
        {
            webRequest = p_request;
            isDone = p_request.isDone;
        }

        public UnityWebRequest webRequest { get; }
    }
}
