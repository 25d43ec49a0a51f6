// Level modifiers and the tutorial: coin words, silkworm words, timed words, timed letters,
// special levels. Boards are laid down the columns: with four words the first row holds the
// first and third, the second row the second and fourth.
using System.Linq;
using Xunit;

/// <summary>
/// In board lines, "_" is a hidden letter, "$" a coin letter, "~" the silkworm, "!" a timed word
/// and "." an unused slot. Rows are separated by " | ".
/// </summary>
public class ModifierTests
{
    static string Board(string output, int show)
    {
        // Takes the board line of the show with the given index. First throws if that show printed
        // no board.
        return Play.Shows(output)[show].Split('\n').First(l => l.StartsWith("board:"));
    }

    [Fact]
    public void CoinWordPaysFourCoinsALetter()
    {
        // Level 1-3 is the front level and its tutorials are marked done, so coin words appear and
        // nothing covers the board.
        string data = Play.NoTutorials(Play.At(1, 3));
        // NET, then TEN, the coin word: its letters are #3 to #5.
        string output = Play.Run(data, Play.ToLevel(1, 3) + "; show; trace T E N; wait 1; call WordScript#3.startCoinAnimation; "
            + "call WordScript#4.startCoinAnimation; call WordScript#5.startCoinAnimation; wait 3; show");
        // TEN, the second word, carries the coin marks on all three of its letters.
        Assert.Equal("board: [_ _ _] [_$ _$ _$]", Board(output, 0));
        // Three coin letters at 4 coins each take the balance from 100 to 112.
        Assert.Contains("GameBoard(Clone)/coinsText: 112", Play.Shows(output)[1]);
        Assert.Equal(112, Play.Saved(data).chips);
    }

    [Fact]
    public void ReplayedLevelHasNoCoinWords()
    {
        // The front level is 1-4, so 1-3 is a replay, and its board shows no "$".
        string output = Play.Run(Play.NoTutorials(Play.At(1, 4)), Play.ToLevel(1, 3) + "; show");
        Assert.Equal("board: [_ _ _] [_ _ _]", Board(output, 0));
    }

    [Fact]
    public void SilkwormMovesOnIsLostOffTheEndAndIsCollectedWithItsWord()
    {
        // Seed 1 fixes where the silkworm and the later random picks land, so the second run can
        // repeat the first.
        string data = Play.NoTutorials(Play.At(4, 3));
        // HEM, OHM | HOE, HOME; this seed puts the silkworm on HEM. Extra words move it too.
        string moves = Play.Run(data, Play.ToLevel(4, 3) + "; show; trace M E; wait 1; show; trace H E; wait 1; show; trace O H; wait 2; show", "--seed", "1");
        // The silkworm starts on the first letter of HEM and moves one letter along with each
        // traced word.
        Assert.StartsWith("board: [_~ _ _]", Board(moves, 0));
        Assert.StartsWith("board: [_ _~ _]", Board(moves, 1));
        Assert.StartsWith("board: [_ _ _~]", Board(moves, 2));
        // Lost off the end of HEM; the level has two, so the next one sits on OHM or HOE.
        int word = Play.WordWith(Board(moves, 3), "~");
        Assert.Contains(word, new[] { 1, 2 });

        // Found, it is collected: shown at once, saved with the level's end.
        string again = Play.NoTutorials(Play.At(4, 3));
        // The same moves are replayed with the same seed, and then the silkworm's word is traced.
        // FirstLetter gives the #k of that word's first letter, counting letters across the board;
        // for word 1 it skips HEM's three letters, giving #3. The remaining words are then solved
        // so that the level ends and saves.
        string output = Play.Run(again, Play.ToLevel(4, 3) + "; trace M E; trace H E; trace O H; wait 2; trace " + (word == 1 ? "O H M" : "H O E")
            + "; call WordScript#" + Play.FirstLetter(Board(moves, 3), word) + ".startCoinAnimation; show; trace H E M; trace H O M E; trace " + (word == 1 ? "H O E" : "O H M") + "; wait 2", "--seed", "1");
        Assert.Contains("GameBoard(Clone)/collectedsilkwormtext: 1", Play.Shows(output)[0]);
        // The count is saved only with the end of the level, which is why every word is traced
        // above.
        Assert.Equal(1, Play.Saved(again).collectedSilkwormWordCount);
    }

    [Fact]
    public void TimedWordLeavesTheBoardWhenItsTimeRunsOut()
    {
        // BAT, TAB | OAT, BOAT; this seed times BAT.
        string output = Play.Run(Play.NoTutorials(Play.At(3, 5)), Play.ToLevel(3, 5) + "; show; call GameBoard(Clone):PanelManager.setTimerToLetter; wait 21; show", "--seed", "1");
        Assert.StartsWith("board: [_$! _$ _$]", Board(output, 0));
        string after = Board(output, 1);
        Assert.DoesNotContain("!", after);
        // Once time runs out BAT's slot shows only dots, so three of the four slots still begin
        // with a letter slot.
        Assert.Equal(3, Play.Slots(after).Count(w => w[0] != "."));
    }

    [Fact]
    public void TimedWordFoundInTimePaysAsACoinWord()
    {
        string data = Play.NoTutorials(Play.At(3, 5));
        // BAT is traced while its timer runs and its three letters are collected: 100 + 3 × 4 =
        // 112.
        string output = Play.Run(data, Play.ToLevel(3, 5) + "; call GameBoard(Clone):PanelManager.setTimerToLetter; trace B A T; wait 1; call WordScript#0.startCoinAnimation; "
            + "call WordScript#1.startCoinAnimation; call WordScript#2.startCoinAnimation; wait 3; show", "--seed", "1");
        Assert.Contains("GameBoard(Clone)/coinsText: 112", output);
        Assert.DoesNotContain("!", Board(output, 0));
        Assert.Equal(112, Play.Saved(data).chips);
    }

    [Fact]
    public void TimerWaitsWhileTheGameIsPaused()
    {
        // The game is paused through OnQuitPress and onGamePause before the 25-second wait.
        string output = Play.Run(Play.NoTutorials(Play.At(3, 5)), Play.ToLevel(3, 5)
            + "; call GameBoard(Clone):PanelManager.setTimerToLetter; call GameControll.OnQuitPress; call QuitActions.onGamePause; wait 25; show", "--seed", "1");
        Assert.StartsWith("board: [_$! _$ _$]", Board(output, 0));
        // The timer still reads 20 after 25 seconds paused, longer than the 21 that clear the word
        // when not paused.
        Assert.Contains("/Timer/timerText: 20", Play.Shows(output)[0]);
    }

    [Fact]
    public void TimedLetterSolvesItsWordsThenLeavesTheWheel()
    {
        // DIN, WIND | WIN.
        string output = Play.Run(Play.NoTutorials(Play.At(4, 8)), Play.ToLevel(4, 8) + "; show; call GameBoard(Clone):PanelManager.setTimerToLetter; wait 31; show; trace D I N; wait 3; show");
        Assert.Equal("board: [_ _ _] [_$ _$ _$ _$] | [_$ _$ _$] [. . . .]", Board(output, 0));
        Assert.Contains("W/Timer/Seconds: 30", Play.Shows(output)[0]);
        // When the letter's time ends, WIND and WIN are filled in, and W leaves the wheel with
        // three letters left.
        Assert.StartsWith("board: [_ _ _] [W$ I$ N$ D$] | [W$ I$ N$]", Board(output, 1));
        Assert.Equal("wheel: I@200,0 N@0,-200 D@-200,0", Play.Last(Play.Shows(output)[1], "wheel:"));
        // Tracing DIN, the last word, ends the level, so LevelComplete heads the third show.
        Assert.Contains("LevelComplete(Clone)", Play.Shows(output)[2].Split('\n')[0]);
    }

    [Fact]
    public void SpecialLevelAddsItsLetterAndLeavesOnlyTheSpecialWords()
    {
        string data = Play.NoTutorials(Play.At(3, 1));
        // Level 5 is opened from the Cluster 2 panel. HAT and AT are traced before the special
        // words are added, and CHAT is traced as well.
        string output = Play.Run(data, "wait 10; call PanelManager.enableCallTodestroy; call PanelManager.removeToDestroy; call PanelManager.addLevelsPanel \"Cluster 2\"; wait 1; show; "
            + "call \"Level 5:Level.startaftrbtnanim\"; wait 2; call GameBoard(Clone):PanelManager.removeLoaginAfterAnim; wait 1; show; "
            + "trace H A T; wait 1; trace A T; wait 1; trace C H A T; wait 3; call GameControll.startTheGamewhenSpecialwordsareadded; wait 2; show");
        Assert.Contains("Level 5/levelTextC: Special Level", Play.Shows(output)[0]);
        // The special letter C joins the wheel as a fourth tile.
        Assert.Equal("wheel: H@0,200 A@200,0 T@0,-200 C@-200,0", Play.Last(Play.Shows(output)[1], "wheel:"));
        // AT, CHAT | HAT: the plain words found, CHAT left to find.
        Assert.Equal("board: [A T .] [_ _ _ _] | [H A T] [. . . .]", Board(output, 2));
        // The special level is recorded as played in PlayerPrefs.json.
        Assert.Contains("\"IsSpecialPlayed10\":\"TRUE\"", Play.Prefs(data));
    }

    [Fact]
    public void LevelCompleteOfASpecialLevelOffersItsSpecialWordsWithoutMovingProgressAgain()
    {
        string data = Play.NoTutorials(Play.At(4, 1));
        // COLD, COD and OLD finish level 4-1. The special words are then played, and Next leads to
        // level 2, which is finished with RING, GRIN and RIG.
        string output = Play.Run(data, Play.ToLevel(4, 1) + "; trace C O L D; wait 1; trace C O D; wait 1; trace O L D; wait 3; show; "
            + "call LevelComplete.OnSpecialLevelButtonClicked; wait 2; show; trace S C O L D; wait 3; show; "
            + "call LevelComplete.OnNextButtonClicked; wait 2; trace R I N G; wait 2; trace G R I N; wait 2; trace R I G; wait 3; show");
        var shows = Play.Shows(output);
        Assert.Contains("LevelComplete(Clone)/SpecialLevelButton: Special Level", shows[0]);
        // COD, COLD | OLD found; SCOLD, with the special letter S on the wheel, left to find.
        Assert.Equal("board: [C O D] [C O L D .] | [O L D] [_ _ _ _ _]", Board(output, 1));
        Assert.Contains(" S@", Play.Last(shows[1], "wheel:"));
        // Solving SCOLD brings LevelComplete back over the board.
        Assert.StartsWith("screens: GameBoard(Clone), LevelComplete(Clone)\n", shows[2]);
        // The special words once found, Next is the level after the first finish: level 2, then 3.
        Assert.Contains("GameBoard(Clone)/totalLevelsText: 2 / 8", shows[3]);
        Assert.DoesNotContain("SpecialLevelButton", shows[3]);
        // Finishing level 2 moves the saved level on to 3.
        Assert.Equal("3", Play.Saved(data).currentLevel);
    }

    [Fact]
    public void FirstLevelTutorialWalksItsStepsAndDoesNotComeBack()
    {
        // With a fresh folder no tutorial step is done yet, so level 1-1 runs its tutorial.
        // Replaying 1-1 afterwards checks that it stays gone.
        string data = Play.NewData();
        string output = Play.Run(data, Play.ToLevel(1, 1) + "; show; trace I N; wait 2; show; trace G I N; wait 6; call LevelComplete.MovetoMap; wait 1; "
            + "call PanelManager.addLevelsPanel \"Cluster 1\"; wait 1; call \"Level 1:Level.startaftrbtnanim\"; wait 2; call GameBoard(Clone):PanelManager.removeLoaginAfterAnim; wait 2; show");
        var shows = Play.Shows(output);
        Assert.Contains("tuttext: Let's get started on the fine art of patching words. Trace the letters to form In.", shows[0]);
        Assert.Contains("tuttext: Well done! Let's form a bigger word now.", shows[1]);
        // The step is kept as done in PlayerPrefs.json, which is why the replay shows no tutorial
        // text.
        Assert.Contains("\"TUT1_1\":\"true\"", Play.Prefs(data));
        Assert.DoesNotContain("tuttext", shows[2]);
    }

    [Theory]
    [InlineData(1, 2, "At any time, tap on the Hint button to get clues.", "call GameControll.showHintWord", "TUT1_2")]
    [InlineData(1, 3, "You will earn extra coins by patching these words.", "trace T E N", "TUT1_3")]
    [InlineData(3, 5, "These words stay on the board for limited time. Solve them quickly to get rewards.", "trace O A T", "TUT3_5")]
    [InlineData(4, 3, "The silkworm moves from letter to letter and eventually, off the board.", "trace O H M", "TUT4_3")]
    [InlineData(4, 8, "These letters disappear after a while. Quickly form all words which need this letter to claim rewards.", "call GameControll.showHintWord", "TUT4_8")]
    public void LaterTutorialStepsShowAndClose(int cluster, int level, string text, string action, string step)
    {
        // Only TUT1_1 is marked done, so the later level's own step still shows. Its action then
        // closes the step and marks it done.
        string data = Play.At(cluster, level);
        System.IO.File.WriteAllText(System.IO.Path.Combine(data, "PlayerPrefs.json"), "{\"TUT1_1\":\"true\"}");
        string output = Play.Run(data, Play.ToLevel(cluster, level) + "; wait 3; show; " + action + "; wait 6", "--seed", "1");
        Assert.Contains("tuttext: " + text, Play.Shows(output)[0]);
        Assert.Contains("\"" + step + "\":\"true\"", Play.Prefs(data));
    }

    [Fact]
    public void SilkwormAndTimerNeverSitOnACoinWord()
    {
        // Three seeds are tried. Under each, the timer never lands on OAT (index 2) and the
        // silkworm never lands on HOME (index 3), the coin words.
        foreach (string seed in new[] { "1", "2", "3" })
        {
            // BAT, TAB | OAT (coin), BOAT and HEM, OHM | HOE, HOME (coin).
            Assert.NotEqual(2, Play.WordWith(Board(Play.Run(Play.NoTutorials(Play.At(3, 5)), Play.ToLevel(3, 5) + "; show", "--seed", seed), 0), "!"));
            Assert.NotEqual(3, Play.WordWith(Board(Play.Run(Play.NoTutorials(Play.At(4, 3)), Play.ToLevel(4, 3) + "; show", "--seed", seed), 0), "~"));
        }
    }

    [Fact]
    public void HintOnTheSilkwormLetterTakesTheSilkwormAway()
    {
        // This seed puts the silkworm on OHM and the hint on its first letter.
        string output = Play.Run(Play.NoTutorials(Play.At(4, 3)), Play.ToLevel(4, 3) + "; show; call GameControll.showHintWord; wait 0.5; show; wait 2; show", "--seed", "4");
        Assert.StartsWith("board: [_ _ _] [_~ _ _ .]", Board(output, 0));
        Assert.StartsWith("board: [_ _ _] [O _ _ .]", Board(output, 1));
        Assert.DoesNotContain("~", Board(output, 1));
        // Two seconds later a new silkworm sits on the word at index 2.
        Assert.Equal(2, Play.WordWith(Board(output, 2), "~"));
    }
}
