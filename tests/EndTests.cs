// Finishing a level: level complete, next level, cluster complete, extra-word claim, silkworm reward, rate us.
using System.Linq;
using Google;
using Xunit;

/// <summary>
/// Each test starts from a save at a given cluster and level, mostly with tutorials off, traces the
/// level's words to finish it, and checks the screens shown and the saved progress.
/// </summary>
public class EndTests
{
    [Fact]
    public void FinishingTheFrontLevelMovesProgressAndNextBuildsTheNextBoard()
    {
        string data = Play.NoTutorials(Play.At(1, 3));
        // TEN and NET finish level 3 of cluster 1, the player's front level; Next then builds
        // level 4, counted as 4 / 5.
        string output = Play.Run(data, Play.ToLevel(1, 3) + "; trace T E N; wait 2; trace N E T; wait 3; show; call LevelComplete.OnNextButtonClicked; wait 2; show");
        var shows = Play.Shows(output);
        Assert.Contains("screens: GameBoard(Clone), LevelComplete(Clone)", shows[0]);
        Assert.Equal("4", Play.Saved(data).currentLevel);
        Assert.Contains("\"CurrentLevel\":\"4\"", Play.Prefs(data));
        Assert.Contains("GameBoard(Clone)/totalLevelsText: 4 / 5", shows[1]);
        // Each bracket is one word not yet found, with an underscore per letter.
        Assert.Contains("board: [_ _ _] [_ _ _ _] | [_ _ _] [_ _ _ _]", shows[1]);
    }

    [Fact]
    public void NextAfterAReplayPlaysTheFrontLevelWithItsOwnVideoAds()
    {
        // The front level is 3 of cluster 3, but the run first replays level 1 of cluster 2 and
        // watches five video ads there.
        string data = Play.NoTutorials(Play.At(3, 3));
        // Five rounds of watching a video ad and claiming its reward.
        string ads = string.Concat(Enumerable.Repeat("; call PanelManager.OnVideoAdBtnClick; wait 3; call AddRewardClaim.onClaimButtonClicked; wait 3", 5));
        // After the replayed level, Next goes to the front level; one more ad there reads 4 with
        // no "already rewarded" message, so the replay's five ads do not use up this level's ads,
        // and finishing the level moves progress to 4.
        string output = Play.Run(data, Play.ToLevel(2, 1) + ads + "; trace D E N; wait 2; trace E N D; wait 2; trace D I N E; wait 3; "
            + "call LevelComplete.OnNextButtonClicked; wait 2; call PanelManager.OnVideoAdBtnClick; wait 3; show; "
            + "call AddRewardClaim.onClaimButtonClicked; wait 3; trace G A M E; wait 2; trace G E M; wait 2; trace M A G; wait 3", "--online");
        string show = Play.Shows(output)[0];
        Assert.Contains("GameBoard(Clone)/totalLevelsText: 3 / 5", show);
        Assert.Contains("GameBoard(Clone)/VideoAdButton/VideoCount: 4", show);
        Assert.DoesNotContain("already rewarded", show);
        Assert.Equal("4", Play.Saved(data).currentLevel);
        Assert.Equal(130, Play.Saved(data).chips);
    }

    [Fact]
    public void ReplayingAnEarlierLevelKeepsProgressAndLeavesForTheMap()
    {
        string data = Play.NoTutorials(Play.At(1, 3));
        // Level 1 is behind the front level 3, so finishing it leaves progress at level 3 of
        // Cluster 1, and MovetoMap leaves for the map.
        string output = Play.Run(data, Play.ToLevel(1, 1) + "; trace I N; wait 2; trace G I N; wait 3; call LevelComplete.MovetoMap; wait 1; show");
        Assert.Equal("screens: Map(Clone)", Play.Last(output, "screens:"));
        Assert.Equal("3", Play.Saved(data).currentLevel);
        Assert.Equal("Cluster 1", Play.Saved(data).currentCluster);
    }

    [Fact]
    public void FinishingAClusterShowsItAndRollsProgressToTheNextCluster()
    {
        string data = Play.NoTutorials(Play.At(1, 5));
        // Level 5 is the last of cluster 1, SATIN, so finishing it shows cluster complete; Next
        // moves progress to level 1 of Cluster 2.
        string output = Play.Run(data, Play.ToLevel(1, 5) + "; trace P O T; wait 2; trace T O P; wait 2; trace S T O P; wait 2; trace S P O T; wait 3; show; "
            + "call ClusterComplete.OnNextBtnPressed; call ClusterComplete.NextBtnAction; wait 1; show");
        var shows = Play.Shows(output);
        Assert.Contains("ClusterComplete(Clone)/clusterName:  ' SATIN ' ", shows[0]);
        Assert.Equal("Cluster 2", Play.Saved(data).currentCluster);
        Assert.Equal("1", Play.Saved(data).currentLevel);
        Assert.StartsWith("screens: Map(Clone)\n", shows[1]);
    }

    [Fact]
    public void AfterAnEvenClusterTheRateUsPopupAsksForStars()
    {
        string data = Play.NoTutorials(Play.At(2, 5));
        // Cluster 2 is even, so Next brings the rate-us popup; five stars and submit open the
        // store page and store rated as true in the prefs.
        string output = Play.Run(data, Play.ToLevel(2, 5) + "; trace H A T; wait 2; trace A T; wait 3; show; "
            + "call ClusterComplete.NextBtnAction; wait 1; show; call RateUs.OnStarOnClick 5; call RateUs.OnSubmitClick; call RateUs.OnSubmitAction; wait 1; show");
        var shows = Play.Shows(output);
        Assert.Contains("ClusterComplete(Clone)/clusterName:  ' DENIM ' ", shows[0]);
        Assert.Contains("RateUs/Title: Rate Us", shows[1]);
        // Before a star is picked, the Submit button does not appear in the show.
        Assert.DoesNotContain("RateUs/Submit", shows[1]);
        Assert.Contains("opened http://play.google.com/store/apps/details", output);
        Assert.Contains("\"rated\":\"true\"", Play.Prefs(data));
        Assert.StartsWith("screens: Map(Clone)\n", shows[2]);
    }

    [Fact]
    public void RateUsFromTheSettingsCanBePutOffWithoutRating()
    {
        string data = Play.NewData();
        // Later closes the popup without rating, so no "rated" key reaches the prefs.
        string output = Play.Run(data, "wait 10; call Settings.OnRateUsClicked; wait 1; show; call RateUs.OnLaterClick; call RateUs.OnLaterAction; show");
        var shows = Play.Shows(output);
        Assert.Contains("RateUs/Title: Rate Us", shows[0]);
        Assert.DoesNotContain("RateUs", shows[1]);
        // Back from it, the settings' buttons can be pressed again.
        Assert.Contains("Settings/loginBtn: Facebook\n", shows[1]);
        Assert.Contains("Settings/CloseButton: Close\n", shows[1]);
        Assert.DoesNotContain("rated", Play.Prefs(data));
    }

    [Fact]
    public void AfterAnOddClusterTheFacebookOfferCanBePutOff()
    {
        string data = Play.NoTutorials(Play.At(3, 5));
        // Cluster 3 is odd, so Next brings the Facebook offer instead; Later goes to the map with
        // progress already on Cluster 4.
        string output = Play.Run(data, Play.ToLevel(3, 5) + "; trace B O A T; wait 2; trace O A T; wait 2; trace T A B; wait 2; trace B A T; wait 3; show; "
            + "call ClusterComplete.NextBtnAction; wait 1; show; call FacebookLogin_ClusterComplete.OnLaterClick; wait 1; show");
        var shows = Play.Shows(output);
        Assert.Contains("ClusterComplete(Clone)/clusterName:  ' SILK ' ", shows[0]);
        Assert.Contains("FbLoginClusComplete(Clone)/Title: Connect with Facebook", shows[1]);
        Assert.StartsWith("screens: Map(Clone)\n", shows[2]);
        Assert.Equal("Cluster 4", Play.Saved(data).currentCluster);
    }

    /// <summary>
    /// Builds a save on level 4 of cluster 1 with tutorials off, carrying the extra-word counters
    /// of the given record.
    /// </summary>
    static string Claim(CloudData record)
    {
        string data = Play.NoTutorials(Play.NewData());
        record.currentCluster = "Cluster 1";
        record.currentLevel = "4";
        Play.Save(data, record);
        return data;
    }

    [Fact]
    public void ClaimingFiveExtraWordsPaysFiftyAndKeepsTheTarget()
    {
        // Five extra words meet the target of five, so the bar is full and Claim is on; the first
        // claim pays 50 (100 to 150), resets the count to 0, counts one claim and keeps the target
        // at 5.
        string data = Claim(new CloudData { chips = 100, extraWordCount = 5, totalClaim = 5 });
        string output = Play.Run(data, Play.ToLevel(1, 4) + "; call GameControll.OnExtrawordclick; show; call Cliam.OnClaimClick; wait 6; show");
        var shows = Play.Shows(output);
        Assert.Contains("GameBoard(Clone)/ClaimPanel/ProgressBar: fill 1\n", shows[0]);
        Assert.Contains("GameBoard(Clone)/ClaimPanel/ClaimButton: Claim\n", shows[0]);
        Assert.Contains("GameBoard(Clone)/coinsText: 150", shows[1]);
        CloudData saved = Play.Saved(data);
        Assert.Equal(150, saved.chips);
        Assert.Equal(0, saved.extraWordCount);
        Assert.Equal(1, saved.claimClount);
        Assert.Equal(5, saved.totalClaim);
    }

    [Fact]
    public void FromTheThirdClaimThePayIsAHundredAndTheTargetGrows()
    {
        // With two claims already made, the third pays 100 (100 to 200) and the target grows from
        // 5 to 10.
        string data = Claim(new CloudData { chips = 100, extraWordCount = 5, totalClaim = 5, claimClount = 2 });
        Play.Run(data, Play.ToLevel(1, 4) + "; call GameControll.OnExtrawordclick; call Cliam.OnClaimClick; wait 6");
        CloudData saved = Play.Saved(data);
        Assert.Equal(200, saved.chips);
        Assert.Equal(10, saved.totalClaim);
    }

    [Fact]
    public void BelowTheTargetTheClaimButtonStaysOff()
    {
        // Three of five words fill the bar to 3 / 5 = 0.6, and the button stays off.
        string data = Claim(new CloudData { chips = 100, extraWordCount = 3, totalClaim = 5 });
        string output = Play.Run(data, Play.ToLevel(1, 4) + "; call GameControll.OnExtrawordclick; show");
        Assert.Contains("GameBoard(Clone)/ClaimPanel/ProgressBar: fill 0.6\n", output);
        Assert.Contains("GameBoard(Clone)/ClaimPanel/ClaimButton: Claim (off)", output);
    }

    [Fact]
    public void CollectedSilkwormsArePaidSevenEachBeforeTheLevelCompleteScreen()
    {
        // The front level is 3 of cluster 4, and seed 1 fixes where the silkworm starts.
        string data = Play.NoTutorials(Play.At(4, 3));
        // startCoinAnimation is called after HEM to collect its silkworm; the later words finish
        // the level, the silkworm screen shows one collected, and the claiming calls lead on to
        // level complete.
        string output = Play.Run(data, Play.ToLevel(4, 3) + "; show; trace H E M; wait 1; call WordScript#0.startCoinAnimation; wait 1; "
            + "trace H O E; wait 1; trace O H M; wait 1; trace H O M E; wait 3; show; call SilkwormRewardClaiming.OnButtonTap; call SilkwormRewardClaiming.EnableRewardClaiming; "
            + "call rewardclaimScript.PlayHudBounceEffectAfterCoinCollected; wait 3; call SilkwormRewardClaiming.showlevelcompleteafterrewardclaiming; wait 1; show", "--seed", "1");
        var shows = Play.Shows(output);
        // With this seed the silkworm starts on HEM, the first word.
        Assert.Contains("board: [_~ _ _]", shows[0]);
        Assert.Contains("LevelCompletewithsilkworms(Clone)/ScoreTextZ: 1", shows[1]);
        Assert.Contains("screens: GameBoard(Clone), LevelComplete(Clone)", shows[2]);
        // HOME, a coin word, was found without its coin clip; the silkworm pays 7.
        Assert.Equal(107, Play.Saved(data).chips);
    }
}
