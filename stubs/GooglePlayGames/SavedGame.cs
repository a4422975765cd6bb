// Stand-in for the Google Play Games sign-in/saved-games/leaderboard service: saved games, one file per name under Application.persistentDataPath.
using System;
using System.IO;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy { UseLongestPlaytime, UseOriginal, UseUnmerged, UseMostRecentlySaved }

    public enum SavedGameRequestStatus { Success = 1, TimeoutError = -1, InternalError = -2, AuthenticationError = -3, BadInputError = -4 }

    /// <summary>
    /// This interface has no members in this stub; the plugin's metadata exposes properties such as
    /// Filename and Description.
    /// </summary>
    public interface ISavedGameMetadata { }

    public struct SavedGameMetadataUpdate
    {
        public string Description { get; private set; }

        public struct Builder
        {
            string description;

            public Builder WithUpdatedDescription(string description)
            {
                this.description = description;
                return this;
            }

            public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate { Description = description }; }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }

    class SavedGameFile : ISavedGameMetadata
    {
        internal string name, path;
    }

    class SavedGameClient : ISavedGameClient
    {
        readonly Func<SavedGameRequestStatus> serviceStatus;

        internal SavedGameClient(Func<SavedGameRequestStatus> serviceStatus) { this.serviceStatus = serviceStatus; }

        /// <summary>
        /// The data source and conflict strategy are ignored here, and the save is a local file
        /// under Application.persistentDataPath rather than a cloud save as in the plugin.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            SavedGameRequestStatus status = serviceStatus();
            if (status == SavedGameRequestStatus.Success && (string.IsNullOrEmpty(filename) || filename.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0))
                status = SavedGameRequestStatus.BadInputError;
            SavedGameFile game = null;
            if (status == SavedGameRequestStatus.Success)
                game = new SavedGameFile { name = filename, path = Path.Combine(Application.persistentDataPath, filename + ".savedgame") };
            callback(status, game);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            SavedGameFile game = metadata as SavedGameFile;
            SavedGameRequestStatus status = game == null ? SavedGameRequestStatus.BadInputError : serviceStatus();
            byte[] data = new byte[0];
            if (status == SavedGameRequestStatus.Success)
            {
                try { if (File.Exists(game.path)) data = File.ReadAllBytes(game.path); }
                catch (Exception e) { Debug.Log(e.Message); status = SavedGameRequestStatus.InternalError; }
            }
            completedCallback(status, data);
        }

        /// <summary>
        /// The description is only written to the log and the same metadata object is handed back,
        /// whereas the plugin stores the description with the save.
        /// </summary>
        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            SavedGameFile game = metadata as SavedGameFile;
            SavedGameRequestStatus status = game == null || updatedBinaryData == null ? SavedGameRequestStatus.BadInputError : serviceStatus();
            if (status == SavedGameRequestStatus.Success)
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(game.path));
                    File.WriteAllBytes(game.path, updatedBinaryData);
                    PlayGamesPlatform.Log(string.Format("saved game '{0}' committed, {1} bytes ({2})", game.name, updatedBinaryData.Length, updateForMetadata.Description));
                }
                catch (Exception e) { Debug.Log(e.Message); status = SavedGameRequestStatus.InternalError; }
            }
            callback(status, game);
        }
    }
}
