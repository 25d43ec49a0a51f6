// Playing a level: the map, level select, the board, tracing words, hint, shuffle, pause and quit.
using System.Linq;
using Xunit;

public class PlayTests
{
    [Fact]
    public void PlayOpensTheMapWithTheCoinsAndBackReturnsToTheMainBoard()
    {
        string data = Play.NewData();
        // Enabling and removing the to-destroy panel leads to the map; addMainbg goes back.
        string output = Play.Run(data, "wait 10; call PanelManager.enableCallTodestroy; call PanelManager.removeToDestroy; show; call Map(Clone):PanelManager.addMainbg; show");
        Assert.Contains("screens: Map(Clone)\n", output);
        Assert.Contains("Map(Clone)/CoinsText: 100", output);
        Assert.Equal("screens: MainBoard(Clone)", Play.Last(output, "screens:"));
    }

    [Fact]
    public void ChoosingALevelBuildsItsBoard()
    {
        string data = Play.At(1, 4);
        string output = Play.Run(data, "wait 10; call PanelManager.enableCallTodestroy; call PanelManager.removeToDestroy; call PanelManager.addLevelsPanel \"Cluster 1\"; wait 1; show; "
            + "call \"Level 4:Level.startaftrbtnanim\"; wait 2; call GameBoard(Clone):PanelManager.removeLoaginAfterAnim; wait 1; show");
        // The level panel lists level 5 in Cluster 1.
        Assert.Contains("LevelPanel(Clone)/LevelsScroll/Levels/Level 5/levelTextC: Level 5", output);
        Assert.Equal("screens: GameBoard(Clone)", Play.Last(output, "screens:"));
        // ART, RAT, ARTS, STAR: the shorter words first, two to a row.
        Assert.Equal("board: [_ _ _] [_ _ _ _] | [_ _ _] [_ _ _ _]", Play.Last(output, "board:"));
        Assert.Equal("wheel: R@0,200 A@200,0 T@0,-200 S@-200,0", Play.Last(output, "wheel:"));
        // The front level is 4, so the count reads 4 / 5.
        Assert.Equal("GameBoard(Clone)/totalLevelsText: 4 / 5", Play.Last(output, "GameBoard(Clone)/totalLevelsText"));
    }

    [Fact]
    public void TracingRevealsBoardWordsRefusesOthersAndBanksExtraWords()
    {
        string data = Play.At(1, 4);
        // RAT fills its slot. ATS is refused, so the board is unchanged. RAT again raises an
        // alert. TAR is a word not on the board, so it is banked as an extra word, and tracing it
        // again raises a second alert.
        string output = Play.Run(data, Play.ToLevel(1, 4) + "; trace R A T; wait 2; show; trace A T S; wait 2; show; trace R A T; wait 2; show; "
            + "trace T A R; wait 3; show; trace T A R; wait 2; show");
        string[] boards = output.Split('\n').Where(l => l.StartsWith("board:")).ToArray();
        Assert.Equal("board: [_ _ _] [_ _ _ _] | [R A T] [_ _ _ _]", boards[0]);
        Assert.Equal(boards[0], boards[1]);
        Assert.Equal(boards[0], boards[2]);
        Assert.Contains("GameBoard(Clone)/Alert/AlertText: You have already found this word", output);
        Assert.Contains("GameBoard(Clone)/collectedExtraWordText: 1", output);
        Assert.Equal(1, Play.Saved(data).extraWordCount);
        Assert.Equal("GameBoard(Clone)/Alert/AlertText: You have already found this extra word", Play.Last(output, "GameBoard(Clone)/Alert/AlertText"));
    }

    [Fact]
    public void TracingBackOverATileUndoesIt()
    {
        // Moving back from S onto A drops S from the path, so the trace reads RAT.
        string output = Play.Run(Play.At(1, 4), Play.ToLevel(1, 4) + "; trace R A S A T; wait 2; show");
        Assert.Equal("board: [_ _ _] [_ _ _ _] | [R A T] [_ _ _ _]", Play.Last(output, "board:"));
    }

    [Fact]
    public void LongLevelsLayThreeWordsToARowInLengthOrder()
    {
        string output = Play.Run(Play.At(4, 7), Play.ToLevel(4, 7) + "; show");
        // Substring(7) drops the "board: " prefix, and " | " splits the rows.
        string[] rows = Play.Last(output, "board:").Substring(7).Split(" | ");
        Assert.Equal(6, rows.Length);
        Assert.All(rows, row => Assert.Equal(3, row.Split('[').Length - 1));
        // Eighteen words, three letters long first and seven last ("." marks an unused slot).
        Assert.StartsWith("[_ _ _ ", rows[0]);
        Assert.Equal(3, rows[0].Split(']')[0].Count(c => c == '_'));
        // The last word of the last row has seven letter slots.
        Assert.Equal(7, rows[5].Split('[').Last().Count(c => c == '_'));
    }

    [Fact]
    public void HintRevealsALetterForCoinsAndOpensTheShopWhenShort()
    {
        // The player starts with 30 coins. The first hint costs 25, leaving 5; the second, with
        // too few coins, opens the shop and reveals nothing.
        string data = Play.At(1, 4, 30);
        string output = Play.Run(data, Play.ToLevel(1, 4) + "; call GameControll.showHintWord; wait 3; show; call GameControll.showHintWord; wait 3; show");
        string[] boards = output.Split('\n').Where(l => l.StartsWith("board:")).ToArray();
        // Counting the letters on the board line includes the five in "board", so subtracting them
        // leaves one revealed letter.
        Assert.Equal(1, boards[0].Count(char.IsLetter) - "board".Length);
        Assert.Contains("GameBoard(Clone)/coinsText: 5", output);
        Assert.Equal(5, Play.Saved(data).chips);
        Assert.Equal("screens: GameBoard(Clone), Shop(Clone)", Play.Last(output, "screens:"));
        Assert.Equal(boards[0], boards[1]);
    }

    [Fact]
    public void FreeHintIsSpentBeforeCoins()
    {
        string data = Play.NewData();
        // This save holds 10 coins and two free hints.
        Play.Save(data, new Google.CloudData { chips = 10, currentCluster = "Cluster 1", currentLevel = "4", freeHint = true, countOfFreeHint = 2 });
        string output = Play.Run(data, Play.ToLevel(1, 4) + "; call GameControll.showHintWord; wait 3; show");
        Assert.Equal(1, Play.Last(output, "board:").Count(char.IsLetter) - "board".Length);
        Assert.Equal("GameBoard(Clone)/coinsText: 10", Play.Last(output, "GameBoard(Clone)/coinsText"));
        // The hint uses a free hint, so the count drops from 2 to 1 and the coins stay at 10.
        Assert.Equal("GameBoard(Clone)/freehintscounttext: 1", Play.Last(output, "GameBoard(Clone)/freehintscounttext"));
        Assert.Equal(10, Play.Saved(data).chips);
    }

    [Fact]
    public void ShuffleMovesTheRingTilesAndKeepsTheCommonLetterInTheMiddle()
    {
        string output = Play.Run(Play.At(2, 1), Play.ToLevel(2, 1) + "; show; call GameControll.shuffleWordsIngame; wait 2; show", "--seed", "3");
        string[] wheels = output.Split('\n').Where(l => l.StartsWith("wheel:")).ToArray();
        string[] before = wheels[0].Substring(7).Split(' '), after = wheels[wheels.Length - 1].Substring(7).Split(' ');
        Assert.NotEqual(wheels[0], wheels[wheels.Length - 1]);
        // Shuffling only reorders the tiles: the same letters and the same positions appear after
        // it as before.
        Assert.Equal(before.Select(t => t.Split('@')[0]).OrderBy(c => c), after.Select(t => t.Split('@')[0]).OrderBy(c => c));
        Assert.Equal(before.Select(t => t.Split('@')[1]).OrderBy(p => p), after.Select(t => t.Split('@')[1]).OrderBy(p => p));
        Assert.Contains("I@0,0", after);
    }

    [Fact]
    public void PauseResumesOrQuitsToTheMapKeepingProgress()
    {
        string data = Play.At(1, 4);
        // Pause, close and pause again, then go back to word selection. This is done after one
        // word and one hint, so there is progress to keep.
        string output = Play.Run(data, Play.ToLevel(1, 4) + "; trace R A T; wait 2; call GameControll.showHintWord; wait 2; call GameControll.OnQuitPress; show; call GameControll.OnQuitclosebuttonPress; wait 2; show; "
            + "call GameControll.OnQuitPress; call GameControll.BackToWordSelection; wait 2; show");
        var shows = Play.Shows(output);
        Assert.Contains("GameBoard(Clone)/QuitPanel/Title: Paused", shows[0]);
        Assert.DoesNotContain("QuitPanel", shows[1]);
        Assert.Equal("screens: Map(Clone)", Play.Last(output, "screens:"));
        // The map that waited under the board shows the balance the hint left.
        Assert.Equal("Map(Clone)/CoinsText: 75", Play.Last(output, "Map(Clone)/CoinsText:"));
        // Leaving by pause keeps level 4 of Cluster 1 as the saved front level.
        Assert.Equal("4", Play.Saved(data).currentLevel);
        Assert.Equal("Cluster 1", Play.Saved(data).currentCluster);
    }
}
