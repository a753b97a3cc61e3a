// Stand-in for Facebook.Unity.FacebookDelegate: the callback of a log-in or Graph API call.
namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T p_result);
}
