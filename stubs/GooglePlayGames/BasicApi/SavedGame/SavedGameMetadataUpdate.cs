// Stand-in for GooglePlayGames.BasicApi.SavedGame.SavedGameMetadataUpdate: the description and played time a commit writes.
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public struct SavedGameMetadataUpdate
    {
        /// <summary>Null when unchanged.</summary>
        internal string Description { get; private set; }

        /// <summary>Null when unchanged.</summary>
        internal TimeSpan? PlayedTime { get; private set; }

        /// <summary>
        /// No cover image can be set, unlike the real builder's WithUpdatedPngCoverImage.
        /// </summary>
        public class Builder
        {
            private SavedGameMetadataUpdate m_update;

            public Builder WithUpdatedDescription(string p_description)
            {
                m_update.Description = p_description;
                return this;
            }

            public Builder WithUpdatedPlayedTime(TimeSpan p_playedTime)
            {
                m_update.PlayedTime = p_playedTime;
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return m_update;
            }
        }
    }
}
