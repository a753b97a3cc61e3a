// Part of the Play Games stand-in: saved games are files in cloud_saves/ under Application.persistentDataPath (the cloud copy).
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi.SavedGame
{
    internal sealed class LocalSavedGameClient : ISavedGameClient
    {
        private readonly bool m_enabled;

        internal LocalSavedGameClient(bool p_enabled)
        {
            m_enabled = p_enabled;
        }

        private static string PathOf(string p_filename)
        {
            return Path.Combine(Application.persistentDataPath, "cloud_saves", p_filename);
        }

        /// <summary>Opens the saved game, creating an empty one when asked to; there is one device, so no conflict arises.</summary>
        public void OpenWithManualConflictResolution(string p_filename, DataSource p_source, bool p_createIfMissing,
            ConflictCallback p_conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> p_completedCallback)
        {
            // p_source is ignored, since the local file is the only copy, where the real client
            // chooses between cache and network.
            SavedGameRequestStatus status = Check("Open", p_filename);
            if (status == SavedGameRequestStatus.Success && !File.Exists(PathOf(p_filename)))
            {
                if (p_createIfMissing)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(PathOf(p_filename)));
                    File.WriteAllBytes(PathOf(p_filename), new byte[0]);
                }
                else
                {
                    status = SavedGameRequestStatus.BadInputError;
                }
            }
            p_completedCallback?.Invoke(status, status == SavedGameRequestStatus.Success ? new SavedGameMetadata { Filename = p_filename } : null);
        }

        public void ReadBinaryData(ISavedGameMetadata p_game, Action<SavedGameRequestStatus, byte[]> p_callback)
        {
            SavedGameRequestStatus status = Check("Read", p_game?.Filename);
            if (status == SavedGameRequestStatus.Success && !File.Exists(PathOf(p_game.Filename)))
            {
                status = SavedGameRequestStatus.BadInputError;
            }
            p_callback?.Invoke(status, status == SavedGameRequestStatus.Success ? File.ReadAllBytes(PathOf(p_game.Filename)) : null);
        }

        /// <summary>Writes the bytes and answers with the saved game's updated metadata.</summary>
        public void CommitUpdate(ISavedGameMetadata p_game, SavedGameMetadataUpdate p_update, byte[] p_data,
            Action<SavedGameRequestStatus, ISavedGameMetadata> p_callback)
        {
            SavedGameRequestStatus status = Check("Commit", p_game?.Filename);
            SavedGameMetadata updated = null;
            if (status == SavedGameRequestStatus.Success)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(PathOf(p_game.Filename)));
                File.WriteAllBytes(PathOf(p_game.Filename), p_data);
                // An update that leaves the description or played time unchanged gives null and
                // zero here, where the real client keeps the stored values.
                updated = new SavedGameMetadata { Filename = p_game.Filename, Description = p_update.Description, TotalTimePlayed = p_update.PlayedTime ?? TimeSpan.Zero };
                Debug.Log(PlayGamesPlatform.LOG_PREFIX + " Committed " + updated + ", " + p_data.Length + " bytes.");
            }
            p_callback?.Invoke(status, updated);
        }

        public void Delete(ISavedGameMetadata p_game)
        {
            if (Check("Delete", p_game?.Filename) == SavedGameRequestStatus.Success)
            {
                File.Delete(PathOf(p_game.Filename));
            }
        }

        /// <summary>Logs that the picker was shown and answers as the player closed it.</summary>
        public void ShowSelectSavedGameUI(string p_title, uint p_maxDisplayed, bool p_showCreate, bool p_showDelete,
            Action<SelectUIStatus, ISavedGameMetadata> p_callback)
        {
            SocialRecord.ShowScreen(PlayGamesPlatform.LOG_PREFIX, "saved games (\"" + p_title + "\")");
            p_callback?.Invoke(LocalUser.Player.authenticated ? SelectUIStatus.UserClosedUI : SelectUIStatus.AuthenticationError, null);
        }

        /// <summary>Whether a request can run: signed in, saved games enabled, a saved game named; the answer is logged.</summary>
        private SavedGameRequestStatus Check(string p_request, string p_filename)
        {
            SavedGameRequestStatus status = !LocalUser.Player.authenticated ? SavedGameRequestStatus.AuthenticationError
                : !m_enabled ? SavedGameRequestStatus.InternalError
                : string.IsNullOrEmpty(p_filename) ? SavedGameRequestStatus.BadInputError
                : SavedGameRequestStatus.Success;
            Debug.Log(PlayGamesPlatform.LOG_PREFIX + " " + p_request + " saved game " + p_filename + ": " + status);
            return status;
        }
    }
}
