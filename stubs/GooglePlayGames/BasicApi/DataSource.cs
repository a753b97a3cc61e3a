// Stand-in for GooglePlayGames.BasicApi.DataSource: where a saved game is read from (here always the local cloud folder).
namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork,
        ReadNetworkOnly
    }
}
