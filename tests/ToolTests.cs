// Tools and smaller jobs: cheat panel, puzzle from typed letters, analytics log, audio, resource database.
using System.Collections.Generic;
using System.IO;
using Analytics;
using UnityEngine;
using Xunit;

public class ToolTests
{
    /// <summary>
    /// Builds a Play script that fills the cluster, level and coins fields without firing their
    /// change events, calls ChangePlayerPref, waits one step and shows the reloaded scene.
    /// </summary>
    static string Cheat(string cluster, string level, string coins)
    {
        return "wait 10; call clusterno:InputField.SetTextWithoutNotify " + cluster + "; call levelno:InputField.SetTextWithoutNotify " + level
            + "; call coins:InputField.SetTextWithoutNotify " + coins + "; call Cheat.ChangePlayerPref; wait 1; show";
    }

    [Fact]
    public void CheatMovesProgressAndCoinsAndTheReloadedMainSceneShowsThem()
    {
        string data = Play.NewData();
        string output = Play.Run(data, Cheat("3", "2", "777"));
        Assert.Contains("MainBoard(Clone)/CoinsText: 777", output);
        // Cluster 3 level 2 gives the same 11/23 here as when GameManager saves that progress.
        Assert.Contains("MainBoard(Clone)/LevelsText: 11/23", output);
        Assert.Contains("\"CurrentCluster\":\"Cluster 3\"", Play.Prefs(data));
    }

    [Fact]
    public void CheatWithAZeroOrProceedOnlyReloads()
    {
        string data = Play.NewData();
        // A cluster of 0 leaves coins and progress unchanged, and Proceed reloads as well, so each
        // show must still hold the starting 100 coins and 0/23.
        string output = Play.Run(data, Cheat("0", "2", "777") + "; call Cheat.Proceed; wait 1; show");
        foreach (string show in Play.Shows(output))
        {
            Assert.Contains("MainBoard(Clone)/CoinsText: 100", show);
            Assert.Contains("MainBoard(Clone)/LevelsText: 0/23", show);
        }
        // Exactly two shows confirm that both reloads reached their show command.
        Assert.Equal(2, Play.Shows(output).Count);
    }

    [Fact]
    public void TypedLettersGiveABoardOfTheWordsTheySpell()
    {
        string output = Play.Run(Play.NewData(), "wait 10; call WordGameDict.startTheGame CATS; wait 2; show; trace C A T; wait 2; show");
        var shows = Play.Shows(output);
        // The four letters sit on a circle of radius 200, clockwise from the top in the typed
        // order.
        Assert.Contains("wheel: C@0,200 A@200,0 T@0,-200 S@-200,0", shows[0]);
        // AS, AT, ACT, CAT, SAT, CAST, CATS from the shipped word list.
        Assert.Equal(7, Play.Slots(Play.Last(shows[0], "board:")).FindAll(w => w[0] != ".").Count);
        // Tracing C, A and T across the wheel fills CAT on the board, where it is shown in
        // brackets.
        Assert.Contains("[C A T]", Play.Last(shows[1], "board:"));
    }

    [Fact]
    public void MusicAndTheTimedWordTickFollowTheMusicSetting()
    {
        // Level 5 of cluster 3 with tutorials off and seed 1, where the default settings play
        // music and the timer tick at volume 1.
        string on = Play.Run(Play.NoTutorials(Play.At(3, 5)), Play.ToLevel(3, 5) + "; call GameBoard(Clone):PanelManager.setTimerToLetter; wait 1; show", "--seed", "1");
        Assert.Contains("music: music_gameplay loop-01 playing", on);
        Assert.Contains("tick: timer tick_full playing at volume 1", on);
        Assert.Contains("sound: generic_button tap", on);

        string data = Play.NoTutorials(Play.NewData());
        Play.Save(data, new Google.CloudData { IsMusicOn = false, currentCluster = "Cluster 3", currentLevel = "5" });
        // With IsMusicOn false the music line is gone, but the tick still plays at volume 0.
        string off = Play.Run(data, Play.ToLevel(3, 5) + "; call GameBoard(Clone):PanelManager.setTimerToLetter; wait 1; show", "--seed", "1");
        Assert.DoesNotContain("music:", off);
        Assert.Contains("tick: timer tick_full playing at volume 0", off);
    }
}

[Collection("in-process")]
public class InProcessToolTests
{
    readonly InProcessFixture fixture;

    public InProcessToolTests(InProcessFixture fixture)
    {
        this.fixture = fixture;
    }

    [Fact]
    public void AnalyticsLogKeepsEachEventWithItsParametersOnceInitialised()
    {
        Assert.False(fixture.LoggedBeforeInit);
        AnalyticsManager.Init();
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.HINT_USED, new Dictionary<string, object> { { "levelNo", "3" } });
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.SHUFFLE_TAP, new Dictionary<string, object> { { "levelNo", "4" }, { "score", 120 } });
        // LogFile.txt holds one line per event, the name followed directly by its parameters as
        // JSON with numbers kept as numbers; EndsWith allows earlier lines in the shared file.
        Assert.EndsWith("HINT_USED{\"levelNo\":\"3\"}\nSHUFFLE_TAP{\"levelNo\":\"4\",\"score\":120}\n", File.ReadAllText(Path.Combine(fixture.Data, "LogFile.txt")));
        // The copy sent to Flurry puts a space after the name and turns each value into a string,
        // so 120 becomes "120".
        Assert.Contains("SHUFFLE_TAP {\"levelNo\":\"4\",\"score\":\"120\"}", MonoSingleton<Flurry>.Instance.Sent);
    }

    [Fact]
    public void ResourceDatabaseAnswersThePrefabsTheScriptsAskFor()
    {
        try
        {
            Scenes.Build("Main");
            foreach (string name in new[] { "AdRewards", "FbLoginClusComplete", "InappPanel" })
                Assert.Equal(name, ResourceDatabase.Instance().GetPrefab(name).name);
            Assert.Equal("Background3", ResourceDatabase.Instance().GetSprite("Background3").name);
        }
        finally
        {
            // Every root object is destroyed, even on failure, so later in-process tests start
            // from an empty scene.
            foreach (GameObject root in Engine.Roots()) Object.DestroyImmediate(root);
        }
    }
}
