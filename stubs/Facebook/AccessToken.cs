// Stand-in for Facebook.Unity.AccessToken: the logged-in user's id and token; none while logged out.
namespace Facebook.Unity
{
    public class AccessToken
    {
        internal AccessToken(string p_userId, string p_tokenString)
        {
            UserId = p_userId;
            TokenString = p_tokenString;
        }

        /// <summary>The session's token, null while logged out.</summary>
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; }

        public string TokenString { get; }
    }
}
