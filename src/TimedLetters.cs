/*
 * Runs a countdown for one letter. Each frame it counts how many times that letter appears in the
 * words the player has collected, and it hides itself once that count matches the total counted at
 * start. If time runs out first, it clears the current selection and reveals every remaining word
 * that holds the letter through GameControll. It then removes the letter from the input letters,
 * returns to the game when no words remain, and destroys its parent object. The remaining time is
 * written back to GameManager every frame, and a one-shot analytics event reports found versus
 * total occurrences.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;

public class TimedLetters: MonoBehaviour
{
    public GameObject TimerImage;
    private WordScript wordscript;
    /// <summary>
    /// Collected words that have already been counted, so each word adds to foundLetterCount only
    /// once even though collectedWords is scanned again every frame.
    /// </summary>
    List<string> countedWords;
    public TextMeshProUGUI timerCountText;
    public string timedletter;
    public bool timed;
    public GameObject CoinImg;

    public List<GameObject> wordcontainers = new List<GameObject>();
    public float timerleft;
    public float timeAlloted;
    public bool firsttime;
    public bool collectedAllTimedWords;
    /// <summary>
    /// Reads the starting time and the letter, counts the letter's total occurrences into
    /// totalLetterCount, and gathers the board word containers that show the letter.
    /// </summary>
    private void Awake()
    {
        collectedAllTimedWords = false;
        timerleft = GameManager.instance.timedletter_sec;
        timeAlloted = GameManager.instance.timedletter_sec;
        triggerOnce = true;
        timedletter = GameManager.instance.puzzleManager.GetComponent<GameControll>().timedletter;
        countedWords = new List<string>();

        // totalLetterCount counts characters, not words: for the words APPLE and PEAR and the letter
        // P it ends at 3.
        foreach (var word in GameManager.instance.puzzleManager.GetComponent<GameControll>().allWords)
        {
            for (int j = 0; j < word.Length; j++)
            {
                if (word[j].ToString() == timedletter)
                {                    
                    totalLetterCount++;
                }
            }
        }

        int childCount = GameManager.instance.puzzleManager.GetComponent<GameControll>().wordBoard.transform.childCount;
        GameObject parent = GameManager.instance.puzzleManager.GetComponent<GameControll>().wordBoard.gameObject;

        // Walks board child i, its child j and j's child k. The text is read from k's child 4,
        // then child 0, upper-cased and compared, while allWords letters are compared as they are.
        // j is added once per matching k, so a container can appear more than once.
        for (int i = 0; i < childCount; i++)
        {
            for (int j = 0; j < parent.transform.GetChild(i).transform.childCount; j++)
            {
                for (int k = 0; k < parent.transform.GetChild(i).transform.GetChild(j).childCount; k++)
                {
                    if (parent.transform.GetChild(i).transform.GetChild(j).transform.GetChild(k).transform.GetChild(4).transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text.ToUpper() == timedletter)
                    {
                        wordcontainers.Add(parent.transform.GetChild(i).transform.GetChild(j).gameObject);
                    }
                }


            }

        }
    }
    /// <summary>
    /// Total occurrences of the letter across allWords, fixed in Awake and reported as the total in
    /// FireEvent.
    /// </summary>
    int totalLetterCount=0;
    /// <summary>
    /// Set false once the word held in silkwormword is auto-solved at time-out.
    /// </summary>
    public bool SilkwormTime = true;
    // Update is called once per frame

    int foundLetterCount;
    void Update()
    {

        // Countdown phase; time only falls while neither pause flag is set and
        // setTimeToTimedLetter is on.
        if (timerleft>0)
        {
            if (!(GameManager.instance.isPauseMenuActive||GameManager.instance.isGamePaused) && GameManager.instance.setTimeToTimedLetter)
            {
                timerleft-=Time.deltaTime;
            }
           
            // Keeps GameManager.timedletter_sec equal to the current remaining time rather than
            // the starting value.
            GameManager.instance.timedletter_sec = timerleft;
            timerCountText.text = string.Empty + Mathf.Round(timerleft);
            timedletter = GameManager.instance.puzzleManager.GetComponent<GameControll>().timedletter;
            var collectedWords = GameManager.instance.puzzleManager.GetComponent<GameControll>().collectedWords;
            foreach (var word in collectedWords)
            {
                if (!countedWords.Contains(word))
                {
                    countedWords.Add(word);
                    for (int j = 0; j < word.Length; j++)
                    {
                        var letter = word[j];
                        if (letter.ToString() == timedletter)
                        {
                            
                            foundLetterCount++;
                            Data.Instance.words_collected_disletters = foundLetterCount;
                        }
                    }
                }
                // Checked inside the loop, so it fires as soon as the counts match. Example: with
                // totalLetterCount 3, APPLE brings foundLetterCount to 2 and PEAR then to 3, and the
                // component deactivates, which stops Update. If totalLetterCount is 0, the first
                // collected word ends it.
                if (foundLetterCount == totalLetterCount)
                {
                    collectedAllTimedWords = true;
                    this.gameObject.SetActive(false);
                }
               
            }
        }
        // A separate if rather than else, so the time-out work runs in the same frame in which the
        // decrement crosses zero.
        if (timerleft <= 0)
        {
          
                // touch is switched on for the whole auto-solve and switched off again at the end.
                GameManager.instance.puzzleManager.GetComponent<GameControll>().touch.SetActive(true);

                // Resets the in-progress selection state: the selected object, the traced points
                // and the move flag.
                GameManager.instance.currentSelectedObject = null;
                GameManager.instance.pointsList.Clear();
                GameManager.instance.isTouchMoved = false;

                if (GameManager.instance.puzzleManager != null)
                {
                    // Destroys every letter shown in selectedWordContainer, then clears
                    // allWordsGobjects and the highlight through removecolor.
                    int childCount = GameManager.instance.puzzleManager.GetComponent<GameControll>().selectedWordContainer.transform.childCount;
                    for (int i = 0; i < childCount; i++)
                    {
                        Destroy(GameManager.instance.puzzleManager.GetComponent<GameControll>().selectedWordContainer.transform.GetChild(i).gameObject);
                    }
                    GameManager.instance.puzzleManager.GetComponent<GameControll>().allWordsGobjects.Clear();
                    GameManager.instance.puzzleManager.GetComponent<GameControll>().removecolor();
                }


            // triggerOnce makes the event go out only on the first time-out frame, even if an
            // early return below makes this block run again next frame.
            FireEvent();
            timedletter = GameManager.instance.puzzleManager.GetComponent<GameControll>().timedletter;
            var allwords = GameManager.instance.puzzleManager.GetComponent<GameControll>().allWords;

            // With no word list there is nothing to solve; returning here also skips the Destroy
            // at the end, so this block repeats each frame.
            if (allwords == null)
            {
                return;
            }

        
            // Iterates a copy because allWords loses each solved word inside the loop. The body
            // runs once per word, at its first matching character.
            foreach (var word in allwords.ToList())
            {
                Debug.Log(word);
                for (int j = 0; j < word.Length; j++)
                {
                    

                    if (word[j].ToString() == timedletter)
                    {
                       
                        GameManager.instance.puzzleManager.GetComponent<GameControll>().collectedWords.Add(word);

                        // When the solved words include silkwormword, SilkwormTime is cleared, the
                        // child 1 of child 0 under each child of silkWormWordObject is destroyed,
                        // and silkwormword is emptied.
                        if (GameManager.instance.puzzleManager.GetComponent<GameControll>().collectedWords.Contains(GameManager.instance.puzzleManager.GetComponent<GameControll>().silkwormword))
                        {
                            SilkwormTime = false;
                            var silkworm = GameManager.instance.puzzleManager.GetComponent<GameControll>().silkWormWordObject;

                            int childCount = silkworm.transform.childCount;
                            for (int k = 0; k < childCount; k++)
                            {
                                Destroy(silkworm.transform.GetChild(k).transform.GetChild(0).transform.GetChild(1).gameObject);
                            }
                            GameManager.instance.puzzleManager.GetComponent<GameControll>().silkwormword = string.Empty;
                        }
                        // Reveals the word on the board and plays the found sound.
                        GameManager.instance.puzzleManager.GetComponent<GameControll>().checkForWordInBoard(word);
                        AudioManager.instance.playButtonSound("word found 1");

                        // Runs on the first match only. For each of the first inputLetters.Count
                        // children of connectingPanel whose child 1 text is the letter, the entry
                        // at that index is removed from allWordPos.
                        if (!firsttime)
                        {
                            int count = GameManager.instance.inputLetters.Count;
                            for (int n = count - 1; n >= 0; n--)
                            {
                                var tile = GameManager.instance.puzzleManager.GetComponent<GameControll>().connectingPanel.transform.GetChild(n).gameObject;
                                if (tile.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text == timedletter)
                                {
                                    GameManager.instance.puzzleManager.GetComponent<GameControll>().allWordPos.RemoveRange(n, 1);
                                }
                            }
                            firsttime = true;
                        }



                        // The solved word leaves allWords, and one occurrence of the letter leaves
                        // inputLetters.
                        GameManager.instance.puzzleManager.GetComponent<GameControll>().allWords.Remove(word);
                        GameManager.instance.inputLetters.Remove(timedletter);

                        // An empty allWords ends the level: timed is set, and unless cliamPanel is
                        // shown timedOut is set, and then bToGame is called unless QuitPanel is
                        // shown.
                        if (GameManager.instance.puzzleManager.GetComponent<GameControll>().allWords.Count == 0)
                        {
                            timed = true;
                            if (!GameManager.instance.puzzleManager.GetComponent<GameControll>().cliamPanel.activeInHierarchy)
                            {
                                GameManager.instance.puzzleManager.GetComponent<GameControll>().timedOut = true;
                                if (!GameManager.instance.puzzleManager.GetComponent<GameControll>().QuitPanel.activeInHierarchy)
                                {
                                    GameManager.instance.puzzleManager.GetComponent<GameControll>().bToGame();
                                }
                            }
                        }
                        break;
                    }
                }
            }
            GameManager.instance.puzzleManager.GetComponent<GameControll>().touch.SetActive(false);


            // Destroying the parent also destroys this component, so the time-out work finishes
            // here whenever allWords was present.
            Destroy(this.transform.parent.gameObject);
        }
    }

    /// <summary>
    /// Public entry that forwards to GameControll.bToGame.
    /// </summary>
    public void btogame()
    {
        GameManager.instance.puzzleManager.GetComponent<GameControll>().bToGame();
    }

    /// <summary>
    /// Starts true, so the first FireEvent call sends the event and later calls do nothing.
    /// </summary>
    bool triggerOnce = true;
    /// <summary>
    /// Sends DISAPPEARINGLETTER_COMPLETE with the level, cluster name, chip score, occurrences
    /// found (foundLetterCount, through Data.Instance), the total totalLetterCount and the starting
    /// time.
    /// </summary>
    public void FireEvent()
    {
        if(triggerOnce)
        {
            Dictionary<string, object> iParameters = new Dictionary<string, object>();

            iParameters.Add("levelNo", GameManager.instance.playingLevel);
            iParameters.Add("clusterName", GameManager.instance.currentClusterDisplayName);
            iParameters.Add("score", Data.Instance.m_Chips);
            iParameters.Add("disappearingwordscomplete", Data.Instance.words_collected_disletters);
            iParameters.Add("disappearingwordstotal", totalLetterCount);
            iParameters.Add("disappearinglettertime", timeAlloted);

            AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.DISAPPEARINGLETTER_COMPLETE, iParameters);
            triggerOnce = false;
        }
    }
}
