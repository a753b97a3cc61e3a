// Stand-in for GooglePlayGames.BasicApi.PlayGamesClientConfiguration: whether saved games are enabled.
namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Only the saved-games flag is kept here; the real configuration also carries other settings.
    /// </summary>
    public struct PlayGamesClientConfiguration
    {
        internal bool SavedGamesEnabled { get; private set; }

        public class Builder
        {
            private PlayGamesClientConfiguration m_configuration;

            public Builder EnableSavedGames()
            {
                m_configuration.SavedGamesEnabled = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return m_configuration;
            }
        }
    }
}
