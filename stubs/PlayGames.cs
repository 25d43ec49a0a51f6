// Stand-in for the Google Play Games plugin (GooglePlayGames, .BasicApi, .BasicApi.SavedGame):
// sign-in succeeds as one local player unless SignInFails is set; each saved-game slot is a file
// under <data folder>/cloud/, opened, read and committed as the real client would; a slot whose
// folder cannot be made fails to open, as on a lost connection.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool SignInFails;
        public static string LocalPlayerId = "local-player-1";
        public static bool DebugLogEnabled { get; set; }
        static PlayGamesPlatform instance;
        static PlayGamesClientConfiguration configuration;
        bool signedIn;

        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }
        public static void InitializeInstance(PlayGamesClientConfiguration config) { configuration = config; }
        public static PlayGamesPlatform Activate() { Social.Active = Instance; return Instance; }

        public ILocalUser localUser { get { return this; } }
        public void Authenticate(Action<bool> callback)
        {
            // The callback runs at once, before Authenticate returns; the plugin signs in
            // asynchronously and calls back later.
            signedIn = !SignInFails;
            callback?.Invoke(signedIn);
        }
        public bool authenticated { get { return signedIn; } }
        public string id { get { return signedIn ? LocalPlayerId : "0"; } }
        public string GetUserId() { return id; }
        public void SignOut() { signedIn = false; }

        public ISavedGameClient SavedGame
        {
            get { return configuration != null && configuration.savedGames && signedIn ? new FileSavedGameClient() : null; }
        }
    }

    class FileSavedGameClient : ISavedGameClient
    {
        class Metadata : ISavedGameMetadata
        {
            public string Filename { get; set; }
            public bool IsOpen { get; set; }
            public TimeSpan TotalTimePlayed { get; set; }
            public string Description { get; set; }
        }

        static string PathOf(string name) { return Path.Combine(Application.persistentDataPath, "cloud", name); }

        /// <summary>
        /// source and resolutionStrategy are ignored, since each slot is a single file with no
        /// conflicting versions; the plugin uses the strategy to settle conflicts.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            try { Directory.CreateDirectory(Path.GetDirectoryName(PathOf(filename))); }
            catch (IOException) { completedCallback(SavedGameRequestStatus.InternalError, null); return; }
            completedCallback(SavedGameRequestStatus.Success, new Metadata { Filename = filename, IsOpen = true });
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            if (!metadata.IsOpen) { completedCallback(SavedGameRequestStatus.BadInputError, null); return; }
            var file = PathOf(metadata.Filename);
            completedCallback(SavedGameRequestStatus.Success, File.Exists(file) ? File.ReadAllBytes(file) : new byte[0]);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!metadata.IsOpen) { callback(SavedGameRequestStatus.BadInputError, metadata); return; }
            File.WriteAllBytes(PathOf(metadata.Filename), updatedBinaryData);
            // The update's time and description go into the returned metadata only and are not
            // saved with the file, so a later open reports none; an unset field comes back as zero
            // or null instead of keeping the old value as the plugin does.
            callback(SavedGameRequestStatus.Success, new Metadata { Filename = metadata.Filename, TotalTimePlayed = updateForMetadata.PlayedTime, Description = updateForMetadata.Description });
        }

        /// <summary>
        /// No UI is shown: the first file found in the folder is picked, or the user is taken to
        /// have closed the UI when there is none.
        /// </summary>
        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            var dir = Path.Combine(Application.persistentDataPath, "cloud");
            var first = Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0];
            if (first.Length == 0) callback(SelectUIStatus.UserClosedUI, null);
            else callback(SelectUIStatus.SavedGameSelected, new Metadata { Filename = Path.GetFileName(first[0]) });
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork }

    public class PlayGamesClientConfiguration
    {
        internal bool savedGames;
        public class Builder
        {
            bool savedGames;
            public Builder EnableSavedGames() { savedGames = true; return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration { savedGames = savedGames }; }
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy { UseLongestPlaytime, UseOriginal, UseUnmerged }
    public enum SavedGameRequestStatus { Success = 1, TimeoutError = -1, InternalError = -2, AuthenticationError = -3, BadInputError = -4 }
    public enum SelectUIStatus { SavedGameSelected = 1, UserClosedUI = 2, InternalError = -1 }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
        bool IsOpen { get; }
        TimeSpan TotalTimePlayed { get; }
        string Description { get; }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);
    }

    public struct SavedGameMetadataUpdate
    {
        public TimeSpan PlayedTime;
        public string Description;
        public class Builder
        {
            SavedGameMetadataUpdate update;
            public Builder WithUpdatedPlayedTime(TimeSpan time) { update.PlayedTime = time; return this; }
            public Builder WithUpdatedDescription(string description) { update.Description = description; return this; }
            public SavedGameMetadataUpdate Build() { return update; }
        }
    }
}
