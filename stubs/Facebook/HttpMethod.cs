// Stand-in for Facebook.Unity.HttpMethod: the methods of a Graph API call.
namespace Facebook.Unity
{
    public enum HttpMethod
    {
        GET,
        POST,
    }
}
