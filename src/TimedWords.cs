/*
 * Gives one word on the board a countdown: Awake paints its letters green and shows a coin on
 * each, and Update counts down while the game is not paused. In the last five seconds the letters
 * and the timer turn red. If the word reaches GameControll.collectedWords first, the colours are
 * restored, the find is added to Data.Instance.timedwordscollected and an analytics event is sent.
 * If time runs out, the word's container is hidden and the board is rebuilt from the collected
 * words. Either way the component ends by setting timeleft to 0 and deactivating itself.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TimedWords: MonoBehaviour
{
    public TextMeshProUGUI timerText;
    public GameObject TimerImg;
    public GameObject CoinImg;
    private WordContainer wordContainer;
    public float timeleft = 20;
    public bool currenttimedword;
    /// <summary>
    /// Running sum of the coin image x positions, averaged into the word's centerPoint.
    /// </summary>
    private float xVal;
    string timedword;
    /// <summary>
    /// Words found by this component; it reaches at most 1, since the find branch ends the
    /// countdown.
    /// </summary>
    int collectWords;
    /// <summary>
    /// The first letter's background colour before the green highlight, restored when the word is
    /// found.
    /// </summary>
    private Color32 defaultcolor;
    private void Awake()
    {
        collectWords = 0;
        timedword = GameManager.instance.puzzleManager.GetComponent<GameControll>().timedWord;

        // Requires the word's object to have at least totalLetters WordScript children. Example
        // for centerPoint: coin x values of 100, 140 and 180 sum to 420, giving a centre of 140.
        if (!string.IsNullOrEmpty(timedword))
        {
            var timedWordObj = GameManager.instance.puzzleManager.GetComponent<GameControll>().timedWordObject.gameObject;
            WordScript[] ws = timedWordObj.GetComponentsInChildren<WordScript>();
            defaultcolor = ws[0].transform.GetChild(0).GetComponent<Image>().color;

            for (int i = 0; i < timedWordObj.GetComponent<WordContainer>().totalLetters; i++)
            {
                ws[i].transform.GetChild(0).GetComponent<Image>().color = new Color32(0, 255, 0, 255);
                ws[i].coinWords.SetActive(true);
                GameObject cimg = ws[i].coinWords.GetComponent<CoinClaim>().coinImage;
                cimg.SetActive(true);

                xVal += cimg.GetComponent<RectTransform>().transform.position.x;
            }

            timedWordObj.GetComponent<WordContainer>().centerPoint = xVal / timedWordObj.GetComponent<WordContainer>().totalLetters;
        }

    }
    private void Start()
    {
        // Places this object at half the grandparent's height and keeps its x; if that y is 46 or
        // less, the timer font is halved. Example: a height of 80 gives y 40 and a halved font,
        // while 120 gives y 60 and no change.
        var parentSize = this.gameObject.transform.parent.parent.GetComponent<RectTransform>().sizeDelta;
        this.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(this.gameObject.GetComponent<RectTransform>().localPosition.x, parentSize.y / 2);

        float yVal = this.gameObject.GetComponent<RectTransform>().localPosition.y;

        if (yVal <= 46)
        {
            timerText.fontSize = timerText.fontSize / 2;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Decrements only while neither pause flag is set and setTimeToTimedLetter is on, the same
        // gate TimedLetters uses.
        if (timeleft > 0)
        {
            if (!(GameManager.instance.isPauseMenuActive || GameManager.instance.isGamePaused) && GameManager.instance.setTimeToTimedLetter)
            {
                timeleft -= Time.deltaTime;
            }

            timerText.text = string.Empty + Mathf.Round(timeleft);
            
            // Repainted red every frame from five seconds down; the find branch below restores the
            // default colour.
            if (timeleft <= 5)
            {
                
                UpdateColor(timedword);
                
            }

            // Checked after the decrement, so a find in the frame where time reaches zero still
            // counts as found.
            if (GameManager.instance.puzzleManager.GetComponent<GameControll>().collectedWords.Contains(timedword))
            {
                // Destroys the timed word audio source component if it is still playing.
                if (AudioManager.instance.timedWordaudioSource != null && AudioManager.instance.timedWordaudioSource.isPlaying)
                {
                    Destroy(AudioManager.instance.timedWordaudioSource);
                }
                if (!string.IsNullOrEmpty(timedword))
                {
                    var timedWordObj = GameManager.instance.puzzleManager.GetComponent<GameControll>().timedWordObject.gameObject;
                    WordScript[] ws = timedWordObj.GetComponentsInChildren<WordScript>();

                    for (int i = 0; i < timedWordObj.GetComponent<WordContainer>().totalLetters; i++)
                    {
                        ws[i].transform.GetChild(0).GetComponent<Image>().color = defaultcolor;
                    }
                }
                // Arms FireEvent; collectWords is 1 here, so timedwordscollected grows by 1.
                triggerOnce = true;
                collectWords += 1;
                
                Data.Instance.timedwordscollected += collectWords;

                
                FireEvent();
                timeleft = 0;
                timerText.text = "0";
                this.gameObject.SetActive(false);
            }
        }
        else if (timeleft <= 0)
        {
            if (AudioManager.instance.timedWordaudioSource != null && AudioManager.instance.timedWordaudioSource.isPlaying)
            {
                Destroy(AudioManager.instance.timedWordaudioSource);
            }

            GameManager.instance.isTimerEnd = true;
            // Decrements timerWordsCount and hides the WordContainer that holds this timer.
            GameManager.instance.puzzleManager.GetComponent<GameControll>().timerWordsCount -= 1;
            wordContainer = this.gameObject.GetComponentInParent<WordContainer>();
            wordContainer.transform.gameObject.SetActive(false);
            // Drops the timed word and clears wordsToFind and coinWordsList. It then puts the
            // collected words back so addWordsToBoard and calculateWords lay them all out, and
            // removes them again below so allWords lists only unfound words.
            GameManager.instance.puzzleManager.GetComponent<GameControll>().allWords.Remove(GameManager.instance.puzzleManager.GetComponent<GameControll>().timedWord);
            GameManager.instance.puzzleManager.GetComponent<GameControll>().wordsToFind.Clear();
            GameManager.instance.puzzleManager.GetComponent<GameControll>().coinWordsList = new List<GameObject>();

            foreach (var item in GameManager.instance.puzzleManager.GetComponent<GameControll>().collectedWords)
            {
                GameManager.instance.puzzleManager.GetComponent<GameControll>().allWords.Add(item);
                // Sorts ascending by length; List.Sort is unstable, so words of equal length may
                // change order.
                GameManager.instance.puzzleManager.GetComponent<GameControll>().allWords.Sort((x, y) => x.Length.CompareTo(y.Length));

            }
            GameManager.instance.puzzleManager.GetComponent<GameControll>().isboardreset = true;
            GameManager.instance.puzzleManager.GetComponent<GameControll>().addWordsToBoard();
            GameManager.instance.puzzleManager.GetComponent<GameControll>().calculateWords(GameManager.instance.puzzleManager.GetComponent<GameControll>().allWords.Count);

            if (GameManager.instance.puzzleManager.GetComponent<GameControll>().collectedWords != null)
            {
                foreach (var currentWord in GameManager.instance.puzzleManager.GetComponent<GameControll>().collectedWords)
                {
                    GameManager.instance.puzzleManager.GetComponent<GameControll>().allWords.Remove(currentWord);
                }
            }

            // If nothing is left to find, returns to the game unless QuitPanel is shown.
            if (GameManager.instance.puzzleManager.GetComponent<GameControll>().allWords.Count == 0)
            {
                if (!GameManager.instance.puzzleManager.GetComponent<GameControll>().QuitPanel.activeInHierarchy)
                {
                    GameManager.instance.puzzleManager.GetComponent<GameControll>().bToGame();
                }
            }

            timeleft = 0;
            timerText.text = "0";
            this.gameObject.SetActive(false);
        }
    }

    
    /// <summary>
    /// Paints every letter of the timed word and the timer text red; does nothing for an empty
    /// word.
    /// </summary>
    public void UpdateColor(string timedword)
    {
        if (!string.IsNullOrEmpty(timedword))
        {
            var timedWordObj = GameManager.instance.puzzleManager.GetComponent<GameControll>().timedWordObject.gameObject;
            WordScript[] ws = timedWordObj.GetComponentsInChildren<WordScript>();

            for (int i = 0; i < timedWordObj.GetComponent<WordContainer>().totalLetters; i++)
            {
                ws[i].transform.GetChild(0).GetComponent<Image>().color = new Color(1, 0, 0, 1);
                timerText.color = new Color(1, 0, 0, 1);
            }
        }
    }

    /// <summary>
    /// Starts false; only the find branch arms it, so time-outs send no event.
    /// </summary>
    bool triggerOnce = false;
    /// <summary>
    /// Sends TIMEDWORD_SOLVED once per arming when a word was found; the total and time are the
    /// fixed strings "1" and "20", not read from timeleft.
    /// </summary>
    public void FireEvent()
    {
        if(triggerOnce)
        {
            if (collectWords > 0)
            {
                Dictionary<string, object> iParameters = new Dictionary<string, object>();

                iParameters.Add("levelNo", GameManager.instance.playingLevel);
                iParameters.Add("clusterName", GameManager.instance.currentClusterDisplayName);
                iParameters.Add("score", Data.Instance.m_Chips);
                iParameters.Add("timedwordscomplete", Data.Instance.timedwordscollected);
                iParameters.Add("timedwordstotal", "1");
                iParameters.Add("timedwordstime", "20");

                AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.TIMEDWORD_SOLVED, iParameters);
                triggerOnce = false;
            } 
        }
    }
}
