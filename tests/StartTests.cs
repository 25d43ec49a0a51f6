// The start: from the intro to the main board, with the saved record's coins and level figure,
// and the rules under it.
using System.IO;
using Google;
using TMPro;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsTheMainBoardWithTheSavedCoinsAndLevelFigure()
    {
        string fresh = Play.NewData();
        string first = Play.Run(fresh, "wait 10; show");
        Assert.Contains("screens: MainBoard(Clone)", first);
        Assert.Contains("MainBoard(Clone)/CoinsText: 100", first);
        // The starting record is Cluster 1 level 1, and the current level is not counted, so 1 - 1
        // gives 0 of 23.
        Assert.Contains("MainBoard(Clone)/LevelsText: 0/23", first);
        Assert.Equal(100, Play.Saved(fresh).chips);

        string saved = Play.NewData();
        Play.Save(saved, new CloudData { chips = 250, currentCluster = "Cluster 2", currentLevel = "3" });
        string second = Play.Run(saved, "wait 10; show");
        Assert.Contains("MainBoard(Clone)/CoinsText: 250", second);
        // Cluster 1's five levels and three of cluster 2, less the one being played.
        Assert.Contains("MainBoard(Clone)/LevelsText: 7/23", second);

        // A save that does not parse starts over from the starting record.
        string corrupt = Play.NewData();
        File.WriteAllText(Path.Combine(corrupt, "Save.json"), "{\"chips\":250,");
        Assert.Contains("MainBoard(Clone)/CoinsText: 100", Play.Run(corrupt, "wait 10; show"));
        // The file that fails to parse is replaced by the starting record rather than left on
        // disk.
        Assert.Equal(100, Play.Saved(corrupt).chips);
    }

    [Fact]
    public void SavedProgressReachesDataTheSaveAndPlayerPrefs()
    {
        string data = Play.NewData();
        string output = Play.Run(data, "wait 10; call GameManager.saveCurrnelevel \"Cluster 3\" 2; call GameManager.addMainbg; show");
        // With cluster 1 at five levels, 11 means cluster 2 also counts five: 5 + 5 + 2 - 1 = 11.
        Assert.Contains("MainBoard(Clone)/LevelsText: 11/23", output);
        Assert.Equal("Cluster 3", Play.Saved(data).currentCluster);
        Assert.Equal("2", Play.Saved(data).currentLevel);
        // The same progress also lands in PlayerPrefs as the CurrentCluster and CurrentLevel
        // strings.
        Assert.Contains("\"CurrentCluster\":\"Cluster 3\"", Play.Prefs(data));
        Assert.Contains("\"CurrentLevel\":\"2\"", Play.Prefs(data));
    }
}

[Collection("in-process")]
public class ChipsTests
{
    readonly InProcessFixture fixture;

    public ChipsTests(InProcessFixture fixture)
    {
        this.fixture = fixture;
    }

    [Fact]
    public void NegativeAmountLowersTheBalanceAtOnceAndCountsTheLabelDown()
    {
        GameObject host = new GameObject("GameManager");
        GameManager manager = host.AddComponent<GameManager>();
        // Disabling the component keeps its own per-frame code out of the frames stepped below,
        // while UpdateChips is reached through Globals.
        manager.enabled = false;
        TextMeshProUGUI label = new GameObject("Coins").AddComponent<TextMeshProUGUI>();
        int before = Data.Instance.m_Chips;

        Globals.Instance.UpdateChips(-25, before, 1f, label);

        // The balance drops at once in Data, in the cloud record and in the saved file, before any
        // frame runs.
        Assert.Equal(before - 25, Data.Instance.m_Chips);
        Assert.Equal(before - 25, CloudSave.Instance.Data.chips);
        Assert.Equal(before - 25, Play.Saved(fixture.Data).chips);
        // Fifteen frames of 1/30 s make half a second of the one-second count, so the label sits
        // strictly between the old and new balance.
        for (int i = 0; i < 15; i++) Engine.Frame(1f / 30f);
        int halfway = int.Parse(label.text);
        Assert.True(halfway < before && halfway > before - 25, label.text);
        // Thirty more frames bring the total to 1.5 s, past the count, so the label must show the
        // final figure.
        for (int i = 0; i < 30; i++) Engine.Frame(1f / 30f);
        Assert.Equal((before - 25).ToString(), label.text);
        Object.DestroyImmediate(host);
    }
}
