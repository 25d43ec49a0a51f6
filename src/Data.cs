/*
 * The in-memory mirror of the saved Google.CloudData record that the scripts read during play.
 * It is filled from the record when first used and again when the game starts (after the cloud
 * record may have replaced the local one). It also answers the friends' level-ID lookups over
 * GameManager's puzzle data.
 */
using System.Collections.Generic;
using Google;

public class Data
{
    private static Data instance;

    public static Data Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Data();
                instance.LoadFromCloud();
            }
            return instance;
        }
    }

    public int m_Chips;
    public int m_claimount;
    public int m_collectedExtrawordCount;
    public int m_collectedsilkwormwordcount;
    public int m_extraWordCount;
    public int m_HintCount;
    public int m_silkwormwordcount;
    public int m_timedwordcount;
    public int m_totalClaim;
    public int timedwordscollected;
    public int words_collected_disletters;
    public string m_CurrentCluster;
    public string m_CurrentLevel;
    public string m_collectedwords;
    public string collectedExtraWordsString;
    public string FacebookName;
    public bool isMusicOn;
    public bool isSoundsOn;
    public bool isNotificationOn;
    public bool isFacebookLoggedin;
    public bool isaddrewardclaim;
    // Seconds spent on the last level, reported with the level-start event.
    public int timer_level;

    /// <summary>
    /// Copies the saved record into these fields; each CloudData field (chips, claimClount,
    /// timeWordsCount, IsSoundOn, ...) has its pair here.
    /// </summary>
    public void LoadFromCloud()
    {
        CloudData saved = CloudSave.Instance.Data;
        m_Chips = saved.chips;
        m_claimount = saved.claimClount;
        m_collectedExtrawordCount = saved.collectedExtraWordCount;
        m_collectedsilkwormwordcount = saved.collectedSilkwormWordCount;
        m_extraWordCount = saved.extraWordCount;
        m_HintCount = saved.hintCount;
        m_silkwormwordcount = saved.silkwormCount;
        m_timedwordcount = saved.timeWordsCount;
        m_totalClaim = saved.totalClaim;
        m_CurrentCluster = saved.currentCluster;
        m_CurrentLevel = saved.currentLevel;
        m_collectedwords = saved.collectedWords;
        collectedExtraWordsString = saved.collectedExtraWordsString;
        isMusicOn = saved.IsMusicOn;
        isSoundsOn = saved.IsSoundOn;
        isNotificationOn = saved.IsNotificationsOn;
        isFacebookLoggedin = saved.isFacebookLoggedIn;
        isaddrewardclaim = saved.isAddRewardClaim;
        FacebookName = UnityEngine.PlayerPrefs.GetString("fbname");
    }

    /// <summary>
    /// The cluster key ("Cluster N") whose levels hold the given global level ID; the first
    /// cluster when no level has it.
    /// </summary>
    public string GetClusterNumberWithLevelID(string levelId)
    {
        string first = "Cluster 1";
        foreach (KeyValuePair<string, List<Dictionary<string, object>>> cluster in GameManager.instance.GamePuzzles)
        {
            foreach (Dictionary<string, object> row in cluster.Value)
            {
                if (System.Convert.ToString(row["Level ID"]) == levelId)
                {
                    return cluster.Key;
                }
            }
        }
        return first;
    }

    /// <summary>
    /// The display name of a cluster key such as "Cluster 2"; "SATIN" when the name is unknown.
    /// </summary>
    public string GetClusterNameWithClusterNumber(string cluster)
    {
        string name;
        if (cluster != null && GameManager.instance.ClusterNames.TryGetValue(cluster, out name))
        {
            return name;
        }
        return "SATIN";
    }

    /// <summary>
    /// The 1-based number, inside the given cluster, of the level with the given ID; "1" when the
    /// cluster has no such level.
    /// </summary>
    public string GetLevelNumberWithLevelID(string cluster, string levelId)
    {
        List<Dictionary<string, object>> levels;
        if (GameManager.instance.GamePuzzles.TryGetValue(cluster, out levels))
        {
            for (int i = 0; i < levels.Count; i++)
            {
                if (System.Convert.ToString(levels[i]["Level ID"]) == levelId)
                {
                    return (i + 1).ToString();
                }
            }
        }
        return "1";
    }
}
