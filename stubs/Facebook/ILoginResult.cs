// Stand-in for Facebook.Unity.ILoginResult: the outcome of a log-in.
namespace Facebook.Unity
{
    public interface ILoginResult
    {
        /// <summary>Null or empty when the log-in worked.</summary>
        string Error { get; }

        bool Cancelled { get; }

        /// <summary>The new session's token; null when the log-in failed.</summary>
        AccessToken AccessToken { get; }
    }
}
