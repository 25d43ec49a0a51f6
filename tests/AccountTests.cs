// Accounts: Facebook log-in, friends, invites and shares; Play Games sign-in and the cloud save.
using System.IO;
using Google;
using Xunit;

/// <summary>
/// Each test makes a data folder, drives the game through a script of waits, calls, traces and
/// shows, and then checks the shown screens, the saved record or files the run wrote; "--online" is
/// passed wherever the run needs the network.
/// </summary>
public class AccountTests
{
    /// <summary>
    /// The same call made while logged in logs out, as the first test's alternating Disconnect and
    /// Connect show.
    /// </summary>
    const string LogIn = "call Settings.OnFacebookButtonClicked; wait 2";

    /// <summary>
    /// Replaces any facebook.json in the folder and returns the folder so the call can nest inside
    /// Play.Run; friends is spliced in as raw JSON objects with no escaping.
    /// </summary>
    static string WithFriends(string data, string friends)
    {
        File.WriteAllText(Path.Combine(data, "facebook.json"), "{\"friends\":[" + friends + "]}");
        return data;
    }

    [Fact]
    public void FacebookLogInPaysFiveHundredOnceAndLogsOut()
    {
        string data = Play.NewData();
        // The script logs in and claims, then presses log-in twice more: the second press logs out
        // and the third logs back in, which must not pay again.
        string output = Play.Run(data, "wait 10; " + LogIn + "; show; call AddRewardClaim.onClaimButtonClicked; wait 3; show; " + LogIn + "; show; " + LogIn + "; show", "--online");
        var shows = Play.Shows(output);
        Assert.Contains("AdRewards(Clone)/headingText: Congratulations... Grab the Reward!!!", shows[0]);
        // The claim takes the coins from the 100 a new player starts with to 600.
        Assert.Contains("AdRewards(Clone)/score: 500", shows[0]);
        Assert.Contains("MainBoard(Clone)/CoinsText: 600", shows[1]);
        Assert.Contains("Settings/fbstatustext: Disconnect", shows[1]);
        Assert.Contains("Settings/fbstatustext: Connect", shows[2]);
        Assert.Contains("Settings/fbstatustext: Disconnect", shows[3]);
        // The third log-in shows no reward panel and the saved chips stay at 600, so the reward is
        // paid once per data folder.
        Assert.DoesNotContain("AdRewards", shows[3]);
        Assert.Equal(600, Play.Saved(data).chips);

        // Graph calls that fail leave the log-in and its reward standing.
        string failing = Play.NewData();
        File.WriteAllText(Path.Combine(failing, "facebook.json"), "{\"graphFails\":true,\"friends\":[{\"id\":\"201\",\"name\":\"Ann\"}]}");
        string lost = Play.Run(failing, "wait 10; " + LogIn + "; show", "--online");
        // The output is checked for any "error:" line, so the failing Graph calls must not surface
        // as errors.
        Assert.DoesNotContain("error:", lost);
        Assert.Contains("AdRewards(Clone)/score: 500", lost);

        // Without --online the Facebook button opens the connection popup instead of logging in.
        string offline = Play.Run(Play.NewData(), "wait 10; call PanelManager.OnFbBtnAction; wait 1; show");
        Assert.Contains("PopupPanel(Clone)/Paneltext: Please check your internet connection.", offline);
    }

    [Fact]
    public void LogInFromThePopupAndFromTheClusterCompleteOffer()
    {
        // The popup is opened with the log-in text, and the test expects the Facebook variant of
        // it, whose connect button then logs in and pays.
        string popup = Play.Run(Play.NewData(), "wait 10; call GameManager.addPopUptextPanel \"Please Login to FB\" \"\" True False; wait 1; show; "
            + "call PopupPanel.onConnectClick; wait 2; show", "--online");
        Assert.Contains("FbPopupPanel(Clone)/Paneltext: Connect Your Account", Play.Shows(popup)[0]);
        Assert.Contains("AdRewards(Clone)/score: 500", Play.Shows(popup)[1]);

        // This puts the player on the last level of cluster 3, and the four traced words finish
        // it; Next after that odd cluster brings the Facebook offer, whose log-in must pay and
        // close the offer.
        string offer = Play.Run(Play.NoTutorials(Play.At(3, 5)), Play.ToLevel(3, 5) + "; trace B O A T; wait 2; trace O A T; wait 2; trace T A B; wait 2; trace B A T; wait 3; "
            + "call ClusterComplete.NextBtnAction; wait 1; call FacebookLogin_ClusterComplete.OnLoginClick; wait 2; show", "--online");
        Assert.Contains("AdRewards(Clone)/score: 500", offer);
        Assert.DoesNotContain("FbLoginClusComplete", Play.Shows(offer)[0]);
    }

    [Fact]
    public void FriendsAreListedWithTheirLevelsShownOnTheMapAndRewardedWhenNew()
    {
        // Two friends are written before the first run, each with a level ID as their score.
        string data = WithFriends(Play.NewData(), "{\"id\":\"201\",\"name\":\"Ann\",\"score\":\"7\"},{\"id\":\"202\",\"name\":\"Bob\",\"score\":\"12\"}");
        // The run logs in and claims, lists the friends with their clusters, closes the settings
        // to reach the map where the friends sit on their levels, then reopens the settings and
        // logs out, so the third show must have no friends on the map.
        string output = Play.Run(data, "wait 10; " + LogIn + "; call AddRewardClaim.onClaimButtonClicked; wait 3; call Settings.AssingFriendsScore; wait 1; show; "
            + "call PanelManager.enableCallTodestroy; call PanelManager.removeToDestroy; wait 1; show; " + "call Map(Clone):PanelManager.addMainbg; " + LogIn
            + "; call PanelManager.enableCallTodestroy; call PanelManager.removeToDestroy; wait 1; show", "--online");
        var shows = Play.Shows(output);
        // Level IDs 7 and 12 are the second levels of clusters 2 and 3.
        Assert.Contains("FriendScore(Clone)/profileName: Ann", shows[0]);
        // Cluster 2 is named DENIM and cluster 3 SILK, names that EndTests also finds on the
        // cluster-complete screen.
        Assert.Contains("FriendScore(Clone)/ClusterName: DENIM", shows[0]);
        Assert.Contains("FriendScore(Clone)/ClusterName: SILK", shows[0]);
        Assert.Contains("Map(Clone)/ScrollView/Viewport/Content/Cluster 2/Level 2/Friends/201: Ann", shows[1]);
        Assert.Contains("Map(Clone)/ScrollView/Viewport/Content/Cluster 3/Level 2/Friends/202: Bob", shows[1]);
        Assert.DoesNotContain("Friends/", shows[2]);
        // No picture could be fetched, so none is kept.
        Assert.False(File.Exists(Path.Combine(data, "201.png")));

        // Cid is added at the front of the stored list; the next log-in pays 250 for Cid alone,
        // Ann from the first run earns nothing, and Cid's ID joins the saved fbFriendList.
        File.WriteAllText(Path.Combine(data, "facebook.json"), File.ReadAllText(Path.Combine(data, "facebook.json")).Replace("\"friends\":[", "\"friends\":[{\"id\":\"203\",\"name\":\"Cid\",\"score\":\"1\"},"));
        string later = Play.Run(data, "wait 10; " + LogIn + "; show", "--online");
        Assert.Contains("RewardsPanel/Cid/score: 250", later);
        Assert.DoesNotContain("RewardsPanel/Ann", later);
        Assert.Contains("203", Play.Saved(data).fbFriendList);

        // The log-in lasts across a restart, and the friends come back to the map; so does a log-out.
        string kept = Play.Run(data, "wait 10; show; call PanelManager.enableCallTodestroy; call PanelManager.removeToDestroy; wait 1; show; "
            + "call Map(Clone):PanelManager.addMainbg; wait 1; " + LogIn, "--online");
        // The previous run ended logged in, so this run starts logged in; its closing LogIn logs
        // out, which the next run sees.
        Assert.Contains("Settings/fbstatustext: Disconnect", Play.Shows(kept)[0]);
        Assert.Contains("Map(Clone)/ScrollView/Viewport/Content/Cluster 2/Level 2/Friends/201: Ann", Play.Shows(kept)[1]);
        string loggedOut = Play.Run(data, "wait 10; show; call PanelManager.enableCallTodestroy; call PanelManager.removeToDestroy; wait 1; show", "--online");
        Assert.Contains("Settings/fbstatustext: Connect", Play.Shows(loggedOut)[0]);
        Assert.DoesNotContain("Friends/", Play.Shows(loggedOut)[1]);
    }

    [Fact]
    public void InvitesAndSharesReachTheirTargets()
    {
        string data = Play.NewData();
        string output = Play.Run(data, "wait 10; " + LogIn + "; call AddRewardClaim.onClaimButtonClicked; wait 3; call Settings.OnInviteButtonClicked; "
            + "call PanelManager.ShowInvitePopUp; call InvitePopUp.InviteButtonAction; wait 1", "--online");
        // The invite's message is written into facebook.json, where the test reads it back.
        Assert.Contains("\"message\":\"Come play this great game!\"", File.ReadAllText(Path.Combine(data, "facebook.json")));
        // Opening the share prints an "opened share:" line with its text as a query.
        Assert.Contains("opened share:?text=", output);

        // Sharing from the board needs no log-in, and the text is percent-encoded, so "Help me"
        // shows as Help%20me.
        string inGame = Play.Run(Play.NoTutorials(Play.At(1, 4)), Play.ToLevel(1, 4) + "; call GameBoard(Clone):PanelManager.NativeShareAction; wait 1", "--online");
        Assert.Contains("opened share:?text=Help%20me", inGame);
    }

    [Fact]
    public void ClusterCompleteSharePostsWhenLoggedInAndAsksToLogInOtherwise()
    {
        // Finishes the last level of cluster 1 with four words and presses share on the
        // cluster-complete screen.
        string finish = Play.ToLevel(1, 5) + "; trace P O T; wait 2; trace T O P; wait 2; trace S T O P; wait 2; trace S P O T; wait 3; call ClusterComplete.OnShareButtonPressed; call ClusterComplete.ShareBtnAction; wait 1; show";
        // Logged out, the share opens the Facebook connect popup, and connecting from it logs in.
        string loggedOut = Play.Run(Play.NoTutorials(Play.At(1, 5)), finish + "; call PopupPanel.onConnectClick; wait 2; show", "--online");
        Assert.Contains("FbPopupPanel(Clone)/Paneltext: Connect Your Account", Play.Shows(loggedOut)[0]);
        // Logging in from there pays and closes the popup over the map under the cluster-complete screen.
        Assert.Contains("AdRewards(Clone)/score: 500", Play.Shows(loggedOut)[1]);
        Assert.DoesNotContain("FbPopupPanel", Play.Shows(loggedOut)[1]);
        Assert.DoesNotContain("error:", loggedOut);

        string data = Play.NoTutorials(Play.At(1, 5));
        // Substring(8) drops the first eight characters of the finish script so it can follow the
        // log-in in one run; logged in, the share posts a description beginning "Just completed
        // Level" into facebook.json.
        Play.Run(data, "wait 10; " + LogIn + "; call AddRewardClaim.onClaimButtonClicked; wait 3; call Map(Clone):PanelManager.addMainbg; " + finish.Substring(8), "--online");
        Assert.Contains("\"description\":\"Just completed Level", File.ReadAllText(Path.Combine(data, "facebook.json")));
    }

    /// <summary>
    /// Serializes the record into cloud/Save.json, the slot the sign-in reads, and returns the
    /// folder for nesting.
    /// </summary>
    static string Cloud(string data, CloudData record)
    {
        Directory.CreateDirectory(Path.Combine(data, "cloud"));
        File.WriteAllText(Path.Combine(data, "cloud", "Save.json"), UnityEngine.JsonUtility.ToJson(record));
        return data;
    }

    [Fact]
    public void FirstSignInTakesAnotherPlayersCloudRecordAndLaterSavesGoToTheSlot()
    {
        // This record belongs to another player and has 900 chips; the first sign-in takes it
        // over, so the coins read 900.
        string data = Cloud(Play.NewData(), new CloudData { PlayerID = "someone-else", TotalTimePlayed = 50, chips = 900, currentCluster = "Cluster 2", currentLevel = "2" });
        // saveCurrnelevel stores level 3 of Cluster 2, and signing out and in again must write it
        // to the slot, where the test reads currentLevel 3.
        string output = Play.Run(data, "wait 10; show; call GameManager.saveCurrnelevel \"Cluster 2\" 3; call Settings.LogOut; wait 1; show; call Settings.SignIn; wait 1; show", "--online");
        var shows = Play.Shows(output);
        Assert.Contains("MainBoard(Clone)/CoinsText: 900", shows[0]);
        Assert.Contains("Settings/googleStatusText: Disconnect", shows[0]);
        Assert.Contains("Settings/googleStatusText: Connect", shows[1]);
        Assert.Contains("Settings/googleStatusText: Disconnect", shows[2]);
        Assert.Equal("3", UnityEngine.JsonUtility.FromJson<CloudData>(File.ReadAllText(Path.Combine(data, "cloud", "Save.json"))).currentLevel);
        Assert.Equal(900, Play.Saved(data).chips);
    }

    [Fact]
    public void SamePlayerKeepsTheRecordWithMorePlayTime()
    {
        // Both records belong to the same player; the local one has 300 of play time against the
        // cloud's 200, so its 150 coins win.
        string data = Cloud(Play.NewData(), new CloudData { PlayerID = "local-player-1", TotalTimePlayed = 200, chips = 900 });
        Play.Save(data, new CloudData { PlayerID = "local-player-1", TotalTimePlayed = 300, chips = 150 });
        Assert.Contains("MainBoard(Clone)/CoinsText: 150", Play.Run(data, "wait 10; show", "--online"));

        // Here the cloud's 500 beats the local 300, so the cloud's 900 coins win.
        string newer = Cloud(Play.NewData(), new CloudData { PlayerID = "local-player-1", TotalTimePlayed = 500, chips = 900 });
        Play.Save(newer, new CloudData { PlayerID = "local-player-1", TotalTimePlayed = 300, chips = 150 });
        Assert.Contains("MainBoard(Clone)/CoinsText: 900", Play.Run(newer, "wait 10; show", "--online"));
    }

    [Fact]
    public void SignInWhoseSlotFailsToOpenStillStartsTheGame()
    {
        string data = Play.NewData();
        // A plain file named cloud takes the folder's place so the slot cannot open; the game must
        // still start with the 100 coins of a new player.
        File.WriteAllText(Path.Combine(data, "cloud"), "");
        Assert.Contains("MainBoard(Clone)/CoinsText: 100", Play.Run(data, "wait 10; show", "--online"));
    }

    [Fact]
    public void EarlierSignInStartsWithoutReadingTheSlot()
    {
        string data = Cloud(Play.NewData(), new CloudData { PlayerID = "someone-else", chips = 900 });
        // LoginSuccessful at 1 in the prefs marks an earlier sign-in, so the 900-chip record is
        // not read and the coins stay at 100.
        File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), "{\"LoginSuccessful\":1}");
        Assert.Contains("MainBoard(Clone)/CoinsText: 100", Play.Run(data, "wait 10; show", "--online"));
    }
}
