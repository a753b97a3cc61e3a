// Part of the Facebook stand-in: the answer to a log-in; never cancelled, as nobody is asked.
namespace Facebook.Unity
{
    internal sealed class LoginResult : ILoginResult
    {
        internal LoginResult(string p_error, AccessToken p_accessToken)
        {
            Error = p_error;
            AccessToken = p_accessToken;
        }

        public string Error { get; }

        public bool Cancelled
        {
            get { return false; }
        }

        public AccessToken AccessToken { get; }
    }
}
