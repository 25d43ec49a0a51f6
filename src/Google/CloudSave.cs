/*
 * Keeps one shared CloudData record of player progress, stored as JSON at a local path and
 * mirrored into a Play Games saved-game slot. The Data setter restarts a stopwatch, so each
 * SaveData adds the seconds since the last assignment or save to TotalTimePlayed. SaveData then
 * writes locally and, when signed in, commits the same JSON to the cloud slot. After a sign-in the
 * slot is read back, ReadBinaryDataCallback chooses between the cloud and local records, and its
 * SaveData leads to CommitUpdateCallback, which starts the game if it is not already running.
 * InitializeSDKs must run first so that Social.Active is the Play Games platform that later calls
 * cast to.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Debug = UnityEngine.Debug;

namespace Google
{
    public class CloudSave
    {
        public delegate void StatusCallback(bool status);

        /// <summary>
        /// Created lazily on the first Instance access, with no locking.
        /// </summary>
        private static CloudSave instance;

        private CloudData data;

        /// <summary>
        /// Measures play time since Data was last assigned or saved; SaveData folds it into
        /// TotalTimePlayed.
        /// </summary>
        private Stopwatch stopwatch = new Stopwatch();

        public static CloudSave Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CloudSave();
                }
                return instance;
            }
        }

        public CloudData Data
        {
            get { return data; }
            // Restarting here keeps time spent on a previous record from being credited to the new
            // one.
            set
            {
                data = value;
                stopwatch.Reset();
                stopwatch.Start();
            }
        }

        private CloudSave()
        {
            // A missing file yields a fresh record that is written out at once, so the path exists
            // for later loads.
            if (File.Exists(Constants.SAVE_PATH))
            {
                LoadData();
            }
            else
            {
                Data = new CloudData();
                SaveData();
            }
        }

        public bool Authenticated
        {
            // Reads the live sign-in state, unlike IsLoginSuccessful, which is remembered from the
            // last attempt.
            get { return Social.Active.localUser.authenticated; }
        }

        public void LoadData()
        {
            try
            {
                string fromJson = File.ReadAllText(Constants.SAVE_PATH);
                Debug.Log("<<CloudSave>> Load file path fromJson : " + fromJson);
                // An empty file is treated as having no save and is rewritten with a fresh record;
                // the setter has just restarted the stopwatch, so almost no time is added.
                if (fromJson == string.Empty)
                {
                    Data = new CloudData();
                    stopwatch.Stop();
                    Data.TotalTimePlayed += (int)stopwatch.Elapsed.TotalSeconds;
                    stopwatch.Reset();
                    stopwatch.Start();

                    string json = JsonUtility.ToJson(Data);
                    File.WriteAllText(Constants.SAVE_PATH, json);
                }
                else
                {
                    // If reading or parsing throws, the catch below starts a fresh record.
                    Data = JsonUtility.FromJson<CloudData>(fromJson);
                }
                Debug.Log("<<CloudSave>> Load data  : ===== " + Data.chips);
            }
            catch (System.Exception)
            {
                Data = new CloudData();
            }
        }

        public void SaveData()
        {
            // Example: Data is set at 0 s and SaveData runs at 90.7 s, so 90 is added, because the
            // int cast truncates, and timing restarts from zero.
            stopwatch.Stop();
            Data.TotalTimePlayed += (int)stopwatch.Elapsed.TotalSeconds;
            stopwatch.Reset();
            stopwatch.Start();

            string text = JsonUtility.ToJson(Data);
            File.WriteAllText(Constants.SAVE_PATH, text);
            

            // The local write above always happens; the cloud write is attempted only while signed
            // in.
            if (Authenticated)
            {
                try
                {
                    var bytes = System.Text.Encoding.UTF8.GetBytes(text);
                    // The slot's metadata carries the total play time and the current local time
                    // as its description.
                    SavedGameMetadataUpdate metaData = new SavedGameMetadataUpdate.Builder()
                            .WithUpdatedPlayedTime(TimeSpan.FromSeconds(Data.TotalTimePlayed))
                            .WithUpdatedDescription(System.DateTime.Now.ToString())
                            .Build();
                    ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(
                        Constants.SAVE_FILE, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseUnmerged, (status, game) =>
                        {
                            // If opening the slot fails, nothing is committed, and
                            // CommitUpdateCallback is told so, which starts the game all the same.
                            if (status == SavedGameRequestStatus.Success)
                            {
                                ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(game, metaData, bytes, CommitUpdateCallback);
                            }
                            else
                            {
                                CommitUpdateCallback(status, game);
                            }
                        });
                }
                catch
                {
                }
            }
            else
            {
                Debug.Log("<<CloudSave>> Not authenticated");
            }
        }

        public void InitializeSDKs()
        {
            // Saved games must be enabled here for the SavedGame calls elsewhere to work.
            PlayGamesClientConfiguration clientConfiguration = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
            PlayGamesPlatform.InitializeInstance(clientConfiguration);

            PlayGamesPlatform.DebugLogEnabled = false;
            PlayGamesPlatform.Activate();
            
            // Offline: starts the game after 5 seconds without trying to sign in.
            if (!GameManager.instance.isinternetAvailable)
            {
                GameManager.instance.GetDelayed(5f, () =>
                {
                    GameManager.instance.startGame();
                });
                return;
            }
            // After an earlier successful sign-in, it authenticates again and starts the game
            // after 3 seconds whatever the result; the cloud slot is not read on this path.
            if (IsLoginSuccessful)
            {
                Social.localUser.Authenticate((bool success) =>
                {
                    Debug.Log("<<CloudSave>> Social.localUser.Authenticate =========" + success);
                    GameManager.instance.GetDelayed(3f, () =>
                    {
                        GameManager.instance.startGame();
                    });
                });
            }
            else
            {
                // Otherwise SignIn handles both outcomes, including reading the cloud slot.
                SignIn(null);
            }
        }

        public void SignIn(StatusCallback callback = null)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                // Stored in PlayerPrefs, so the next InitializeSDKs can choose the shorter path.
                IsLoginSuccessful = success;
                if (callback != null)
                {
                    callback(success);
                }

                if (success)
                {
                    GameManager.instance.isLoading = false;
                    GameManager.instance.noInternetAlertObject.SetActive(false);
                    // After 60 seconds the alert is shown again unless isLoading has become true
                    // by then.
                    GameManager.instance.GetDelayed(60f, () => {
                        if (!GameManager.instance.isLoading)
                        {
                            GameManager.instance.noInternetAlertObject.SetActive(true);
                           
                        }
                    });
                    ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(
                        Constants.SAVE_FILE, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseUnmerged, (status, game) =>
                        {
                            // The slot is read only when it opened successfully; the read result,
                            // or the failure to open, reaches ReadBinaryDataCallback.
                            if (status == SavedGameRequestStatus.Success)
                            {
                                ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, ReadBinaryDataCallback);
                            }
                            else
                            {
                                ReadBinaryDataCallback(status, null);
                            }
                        });
                }
                else
                {
                    IsLoginSuccessful = false;
                    // A failed sign-in still starts the game after 3 seconds, unless it has
                    // already started.
                    if (!GameManager.instance.isGameStart)
                    {
                        GameManager.instance.GetDelayed(3f, () =>
                        {
                            GameManager.instance.startGame();
                        });
                    }

                    Dictionary<string, object> data = new Dictionary<string, object>();

                    if (!string.IsNullOrEmpty(GameManager.instance.playingLevel))
                    {
                        // The reported level is one less than playingLevel, so "5" gives 4;
                        // int.Parse throws on text that is not a number.
                        int levelNo = int.Parse(GameManager.instance.playingLevel);
                        data.Add("levelNo", (levelNo - 1));
                        
                    }                        
                    else
                    {
                        // With no level set, 1 is reported.
                        data.Add("levelNo", 1);
                    }

                    if (!string.IsNullOrEmpty(GameManager.instance.currentClusterDisplayName))
                    {
                        data.Add("clusterName", GameManager.instance.currentClusterDisplayName);
                    }
                    else
                    {
                        // Default cluster name used when none is set.
                        data.Add("clusterName", "SATIN");
                    }

                    data.Add("score", Data.chips);
                   
                    AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.SESSION_FAIL, data);
                }
            });
        }

        public void SignOut()
        {
            // Runs while still authenticated, so the cloud commit is attempted before signing out.
            SaveData();
            ((PlayGamesPlatform)Social.Active).SignOut();
            IsLoginSuccessful = false;
        }

        private void ReadBinaryDataCallback(SavedGameRequestStatus status, byte[] byteArray)
        {
            if (status == SavedGameRequestStatus.Success)
            {
                try
                {
                    if (byteArray != null && byteArray.Length > 0)
                    {
                        string fromJson = Encoding.UTF8.GetString(byteArray);
                        CloudData cloudData = JsonUtility.FromJson<CloudData>(fromJson);
                        // The cloud record replaces the local one when it has the same player with
                        // more play time, or a different player. Example: same ID, cloud 500 and
                        // local 300 gives cloud; cloud 200 and local 300 keeps local.
                        bool samePlayerWithMoreTime = cloudData.PlayerID == Data.PlayerID && cloudData.TotalTimePlayed >  Data.TotalTimePlayed;
                        bool differentPlayer = cloudData.PlayerID != Data.PlayerID;
                        if (samePlayerWithMoreTime || differentPlayer)
                        {
                            Data = cloudData;
                        }
                    }
                    else
                    {
                        // An empty slot: a local record that already has a player ID is replaced
                        // by a fresh one, and the record is then stamped with the signed-in user's
                        // ID.
                        if (!Data.PlayerID.Equals(string.Empty))
                        {
                            Data = new CloudData();
                        }
                        Data.PlayerID = ((PlayGamesPlatform)Social.Active).GetUserId();
                    }
                }
                catch
                {
                }

                // Writes the chosen record locally and back to the slot; this runs only after a
                // successful read.
                SaveData();
            }
            else
            {
                // Nothing was read: the local record stays, and the game starts all the same.
                CommitUpdateCallback(status, null);
            }
        }

        private void CommitUpdateCallback(SavedGameRequestStatus status, ISavedGameMetadata game)
        {
            if (status == SavedGameRequestStatus.Success)
            {
            }
            
            // The game is started after half a second whatever the commit status.
            if (!GameManager.instance.isGameStart)
            {
                GameManager.instance.GetDelayed(0.5f, () =>
                {
                    GameManager.instance.startGame();
                });
            }
        }

        /// <summary>
        /// Shows the platform's picker with at most 4 saves, allowing deletion but not creating a
        /// new save.
        /// </summary>
        public void OpenCloudSave()
        {
            ((PlayGamesPlatform)Social.Active).SavedGame.ShowSelectSavedGameUI("Cloud Saved Game", 4, false, true, SavedGameSelected);
        }

        private void SavedGameSelected(SelectUIStatus status, ISavedGameMetadata game)
        {
            // A selection is received but not acted on.
            if (status == SelectUIStatus.SavedGameSelected)
            {
            }
        }

        public bool IsLoginSuccessful
        {
            get
            {
                // A missing key is set to 0, so the first read returns false.
                if (!PlayerPrefs.HasKey("LoginSuccessful"))
                {
                    PlayerPrefs.SetInt("LoginSuccessful", 0);
                }
                if (PlayerPrefs.GetInt("LoginSuccessful") == 1)
                {
                    return true;
                }
                return false;
            }
            set
            {
                PlayerPrefs.SetInt("LoginSuccessful", value == false ? 0 : 1);
            }
        }
    }
}
