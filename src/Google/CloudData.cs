/*
 * Defines where the save file lives and the serializable player record stored there. A new
 * CloudData holds the defaults for a fresh game, and the Facebook manager reads and updates its
 * login and friend fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
namespace Google
{
    public class Constants
    {
        public static string SAVE_FILE = "Save.json";
        /// <summary>
        /// Built once during static initialisation from Unity's persistent data folder and the file
        /// name.
        /// </summary>
        public static string SAVE_PATH = Application.persistentDataPath + "/" + SAVE_FILE;
    }

    //For storing the player score and game progression with  JSON File
    [Serializable]
    public class CloudData
    {
        public string PlayerID;
        public int TotalTimePlayed;
        public int TotalGamesPlayed;
        public bool IsMusicOn;
        public bool IsSoundOn;
        public bool IsNotificationsOn;
        public string currentCluster;
        public string currentLevel;
        public int chips;
        public int extraWordCount;
        public int totalClaim = 0;
        public int claimClount = 0;
        public int collectedExtraWordCount;
        public int hintCount = 0;
        public string collectedExtraWordsString = string.Empty;
        public int silkwormCount = 0;
        public int collectedSilkwormWordCount;
        public bool isAddRewardClaim=false;
        public string collectedWords;
        public int timeWordsCount;
        /// <summary>
        /// IDs of friends already seen. A friend ID missing from it counts as new and earns a
        /// one-time reward.
        /// </summary>
        public List<string> fbFriendList = new List<string>();
        /// <summary>
        /// Stays false until the first friends sync records the current friends without rewarding
        /// them.
        /// </summary>
        public bool isFirstTimeLaunch;
        public bool isFacebookLoggedIn;
        /// <summary>
        /// While false, the first-login reward is still pending; it becomes true when that reward
        /// is granted.
        /// </summary>
        public bool isFirstTimeFBLogin;
        public string PlayDate;
        public string DailyRewardsEndTime;
        public string gameInstalleddate;
        /// <summary>
        /// One entry per day of the week, filled by the constructor.
        /// </summary>
        public List<string> Days = new List<string>();
        public string timeLetter;
        public bool freeHint;
        public int countOfFreeHint;
        public bool isFirstTimeClaimed;
        public bool isDailyRewardPopUpActive;
        public bool nonConsumablePurchaseSuccess;
        public int NumberOfFreshSessionCount=0;
        /// <summary>
        /// Sets the starting state: 100 chips, "Cluster 1", level "1", audio and notifications on,
        /// and every reward and first-time flag false.
        /// </summary>
        public CloudData()
        {
            
            Days = new List<string>();
            // Seven "false" strings, one per day.
            for(int i=0;i<7;i++)
			{
                Days.Add("false");
			}
            PlayerID = string.Empty;
            TotalTimePlayed = 0;
            TotalGamesPlayed = 0;

            IsMusicOn = true;
            IsSoundOn = true;
            IsNotificationsOn = true;
            currentCluster = "Cluster 1";
            currentLevel = "1";
            chips = 100;
            extraWordCount = 0;
            totalClaim = 0;
            claimClount = 0;
            collectedExtraWordCount = 0;
            hintCount = 0;
            collectedExtraWordsString = string.Empty;
           silkwormCount = 0;
            collectedSilkwormWordCount = 0;
            isAddRewardClaim = false;
            collectedWords = string.Empty;
            timeWordsCount = 0;
            fbFriendList = new List<string>();
            isFirstTimeLaunch = false;
            isFacebookLoggedIn = false;
            isFirstTimeFBLogin=false;
            // Dates are stored as culture-formatted strings, so reading them back must use the
            // same culture. Daily rewards end one day after the record is created.
            PlayDate=DateTime.Now.ToString();
            gameInstalleddate=DateTime.Now.ToString();
            DailyRewardsEndTime=DateTime.Now.AddDays(1).ToString();
            freeHint = false;
            countOfFreeHint = 0;
            isFirstTimeClaimed = false;
            isDailyRewardPopUpActive = false;
            nonConsumablePurchaseSuccess = false;
            NumberOfFreshSessionCount = 0;
        }

    }
}
