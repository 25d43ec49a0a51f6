/*
 * Drives one level button on the level-select panel. A tap goes to startaftrbtnanim, which checks
 * the shared GameManager and LevelsManager state, plays a scale bounce and calls startTheGame.
 * startTheGame logs a level-start analytics event and resets per-level GameManager fields. It then
 * reads the level's row from GameManager.GamePuzzles by levelNo and writes letters, words and
 * modifiers back to GameManager before calling addGameBoard. Special levels, chosen by the
 * button's label text, go through startthegamewhenspeciallevelsadded, which also folds the special
 * letter and special words into the playable set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Level : MonoBehaviour
{
    /// <summary>
    /// Completed is both the check for the bounce animation and the source of the scale that
    /// ScaleDown restores.
    /// </summary>
    [SerializeField]
    public GameObject Completed, ToCompleted, YrHere, Taptoplay;
    public LevelsManager levelbuttoninst;
    [SerializeField]
    public TextMeshProUGUI levelTextC, levelTextTC;
    [SerializeField]
    public Button playButton;
    public string levelWords;
    /// <summary>
    /// Zero-based index into the pack's puzzle list; the player-facing level number is levelNo + 1.
    /// </summary>
    public int levelNo;
    public Button crossbutton;
    public GameObject tapParticleHere;
    public GameObject tapParticle;
    public GameObject tapParticleCompleteLevel;
    private Vector3 originalScale;
    /// <summary>
    /// Static, so one tap blocks every Level button in the scene until some Level's Start resets it
    /// to false.
    /// </summary>
    public static bool ispressed;

    private void Start()
    {
        ispressed = false;
        // Captured once here; ScaleDown later scales this button back to this value after the 1.2
        // bounce.
        originalScale = new Vector3(Completed.transform.localScale.x, Completed.transform.localScale.y, Completed.transform.localScale.z);
        var clone = GameObject.Find("LevelPanel(Clone)");
        // When no LevelPanel(Clone) exists, levelbuttoninst keeps its inspector value, and
        // startaftrbtnanim ignores taps while it is null.
        if (clone != null)
        {
             levelbuttoninst = clone.GetComponent<LevelsManager>();
             crossbutton = levelbuttoninst.crossbutton;
        }
        tapParticle.SetActive(false);
        tapParticleHere.SetActive(false);
        tapParticleCompleteLevel.SetActive(false);
    }

    public void startaftrbtnanim()
    {
        if(GameManager.instance.scrollComplete)
        {
            if(levelbuttoninst!=null)
            {
                // Guards run in order: scrolling finished, panel found, no button already tapped,
                // cross button not pressed. Only when all pass is the scroll rect frozen and the
                // level started.
                if(!ispressed)
                {
                    if(!levelbuttoninst.crossButtonPressed)
                    {
                        levelbuttoninst.levelsScrollRect.enabled = false;
                        if (Completed.activeInHierarchy)
                        {
                            // iTween calls ScaleDown by name when this 0.2 s grow finishes.
                            // startTheGame runs at once, without waiting for the animation.
                            iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.2f, "easeType", iTween.EaseType.easeOutSine, "oncomplete", "ScaleDown"));
                            startTheGame();
                        }
                        else
                        {
                            startTheGame();
                        }
                    }
                }
                // Set even when the cross button blocked the start, so later taps on any Level do
                // nothing until ispressed is reset.
                ispressed = true;
            }
        }
    }

    public void ScaleDown()
    {
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", originalScale, "time", 0.2f, "easeType", iTween.EaseType.easeInSine));
    }

    public void startTheGame()
    {
        GameManager.instance.isPauseMenuActive = false;
        GameManager.instance.isGamePaused = false;
        tapParticle.SetActive(true);
        tapParticleHere.SetActive(true);
        tapParticleCompleteLevel.SetActive(true);
        Dictionary<string, object> _eventparam = new Dictionary<string, object>();
        // playingLevel is updated only later in this method, so the event logs the previously
        // stored level, or 1 when none is stored.
        if (!string.IsNullOrEmpty(GameManager.instance.playingLevel))
        {
            _eventparam.Add("levelNo", GameManager.instance.playingLevel);
        }
        else
        {
            _eventparam.Add("levelNo", 1);
        }
        if (!string.IsNullOrEmpty(GameManager.instance.currentClusterDisplayName))
        {
            _eventparam.Add("clusterName", GameManager.instance.currentClusterDisplayName);
        }
        else
        {
            _eventparam.Add("clusterName", "SATIN");
        }
        _eventparam.Add("score", Data.Instance.m_Chips);
        _eventparam.Add("timespent", Data.Instance.timer_level);
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.LEVEL_START, _eventparam);
        GameManager.instance.starttime = System.DateTime.Now;
        // Cleared before loading so that modifiers the new row leaves blank do not carry over from
        // the last level.
        GameManager.instance.coinWords = string.Empty;
        GameManager.instance.doubleLetter = string.Empty;
        levelbuttoninst.crossbutton.interactable = false;
        GameManager.instance.isspeciallevelplaying = false;
        GameManager.instance.isSpecialLevel = false;

        // Looked up again because the later steps dereference levelbuttoninst without a null
        // check.
        var clone = GameObject.Find("LevelPanel(Clone)");
        if (clone != null)
        {
            levelbuttoninst = clone.GetComponent<LevelsManager>();
        }

        // islevelbuttonpressed is set true once the board is built, so a second call on the same
        // panel skips the loading.
        if (!levelbuttoninst.islevelbuttonpressed)
        {
            GameManager.instance.specialwords = string.Empty;
            GameManager.instance.specialletter = string.Empty;
            GameManager.instance.isSpecialLevel = false;
            // The special-level path is chosen by comparing the label text, not by any field of
            // the puzzle row.
            if (levelTextC.text == "Special Level")
            {
                GameManager.instance.isspeciallevelplaying = true;
                startthegamewhenspeciallevelsadded();
            }
            else
            {
                AudioManager.instance.playButtonSound("generic_button tap");
                List<Dictionary<string, object>> packLevels = GameManager.instance.GamePuzzles[GameManager.instance.packName];
                string words = Convert.ToString(packLevels[levelNo]["Words"]);
                string extraWords = Convert.ToString(packLevels[levelNo]["Extra Words"]);
                // Stores the one-based number; levelNo 0 becomes "1".
                GameManager.instance.playingLevel = (1 + levelNo).ToString();
                GameManager.instance.playingCluster = Convert.ToString(packLevels[levelNo]["Cluster"]);
                GameManager.instance.playingLevelID = Convert.ToString(packLevels[levelNo]["Level ID"]);
                string commonletter = Convert.ToString(packLevels[levelNo]["Common Letter"]);

                if (commonletter.Length > 0)
                {
                    GameManager.instance.commonLetter = commonletter;
                }
                else
                {
                    GameManager.instance.commonLetter = string.Empty;
                }

                if (!string.IsNullOrEmpty(commonletter))
                {
                    levelWords = Convert.ToString(packLevels[levelNo]["Letters"]);
                    // Example: Letters "A, B, C" with Common Letter "E" becomes "A, B, C,E". After
                    // spaces are removed and the string is split, that gives [A,B,C,E].
                    levelWords = Convert.ToString(packLevels[levelNo]["Letters"]) + "," + commonletter;
                }
                else
                {
                    levelWords = Convert.ToString(packLevels[levelNo]["Letters"]);
                }
                levelWords = levelWords.Replace(" ", string.Empty);
                string[] words_letters = levelWords.Split(',');
                List<string> letters_list = words_letters.ToList();

                // The first entry equal to the common letter is removed and the loop stops there.
                // With [A,B,C,E], inputLetters becomes [A,B,C], while inputString below still
                // includes E.
                for (int i = 0; i < letters_list.Count; i++)
                {
                    if (!string.IsNullOrEmpty(commonletter))
                    {
                        if (letters_list[i] == commonletter)
                        {
                            letters_list.Remove(letters_list[i]);
                            break;
                        }
                    }
                    // doubleLetter ends as the last multi-character entry scanned. For [A,QU,B] it
                    // is "QU".
                    if (letters_list[i].Length > 1)
                    {
                        GameManager.instance.doubleLetter = letters_list[i];
                    }
                }
                GameManager.instance.inputLetters = (letters_list);
                // Example: "A,B,C,E" becomes inputString "ABCE". Tiles come from inputLetters, but
                // the full character set keeps the common letter.
                levelWords = levelWords.Replace(",", string.Empty);
                GameManager.instance.inputString = levelWords.Trim();
                GameManager.instance.getAllCahracters(levelWords);
                words = words.Replace(" ", string.Empty);
                GameManager.instance.allWords = (words);

                if (extraWords.Length > 0)
                {
                    GameManager.instance.extraWords = extraWords;
                }
                else
                {
                    GameManager.instance.extraWords = string.Empty;
                }

                //isCoinWord
                bool hasCoinWords = false;
                bool hasSilkworms = false;
                bool istimed = false;
                bool istimedletter = false;
                int clusterNo = GameManager.instance.getPlayingClusterNumber();
                int currPack = GameManager.instance.getCurrentUnlockedPack();
                int unlockedLevel = 1;
                // int.Parse throws if playingLevel or m_CurrentLevel is not numeric. An empty
                // m_CurrentLevel falls back to 1.
                int _playingLevel = int.Parse(GameManager.instance.playingLevel);
                if (Data.Instance.m_CurrentLevel != string.Empty)
                {
                    unlockedLevel = int.Parse(Data.Instance.m_CurrentLevel);
                }
                // Modifiers apply only at or beyond the current unlocked pack and level. Example:
                // with m_CurrentLevel "5", replaying level 3 gives 3 < 5, so coin, silkworm and
                // timed values are all cleared.
                if (clusterNo >= currPack && _playingLevel >= unlockedLevel)
                {
                    hasCoinWords = true;
                    hasSilkworms = true;
                    istimed = true;
                    istimedletter = true;
                }

                if (hasCoinWords)
                {
                    string coinword = Convert.ToString(packLevels[levelNo]["Coin Words"]);
                    // A blank Coin Words cell leaves coinWords at the empty string set near the
                    // top of startTheGame.
                    if (coinword.Length > 0)
                    {
                        GameManager.instance.coinWords = coinword;
                    }
                }
                else
                {
                    GameManager.instance.coinWords = string.Empty;
                }

                if (hasSilkworms)
                {
                    // The Silkworm Words and Timed Words cells must convert to a 16-bit integer,
                    // or Convert.ToInt16 throws.
                    int _silkworms = Convert.ToInt16(packLevels[levelNo]["Silkworm Words"]);
                    GameManager.instance.silkwormwords = _silkworms;
                }
                else
                {
                    GameManager.instance.silkwormwords = 0;
                }

                if (istimed)
                {
                    int _timed = Convert.ToInt16(packLevels[levelNo]["Timed Words"]);
                    GameManager.instance.timedWords = _timed;
                }
                else
                {
                    GameManager.instance.timedWords = 0;
                }

                if (istimedletter)
                {
                    string timerMods = Convert.ToString(packLevels[levelNo]["Timed Letters"]);
                    GameManager.instance.timedletters = timerMods;
                    int sec;
                    // A blank Time cell gives 0 seconds instead of a failed conversion.
                    if (!string.IsNullOrEmpty(packLevels[levelNo]["Time"].ToString()))
                    {
                        sec = Convert.ToInt32(packLevels[levelNo]["Time"]);
                    }
                    else
                    {
                        sec = 0;
                    }
                    GameManager.instance.timedletter_sec = sec;
                }
                else
                {
                    GameManager.instance.timedletters = string.Empty;
                    GameManager.instance.timedletter_sec = 0;
                }

                string spletter = Convert.ToString(packLevels[levelNo]["Special Letter"]);
                // Any Special Letter marks the level special. The flag was reset to false before
                // the row was read.
                if (spletter.Length > 0)
                {
                    GameManager.instance.specialletter = spletter;
                    GameManager.instance.isSpecialLevel = true;
                }
                else
                {
                    GameManager.instance.specialletter = string.Empty;
                }

                string splWord = Convert.ToString(packLevels[levelNo]["Special Words"]);
                // Blank Special Words keep the empty string assigned before the branch.
                if (splWord.Length > 0)
                {
                    GameManager.instance.specialwords = splWord;
                }

                GameManager.instance.addGameBoard();
                // Set only after the board is built, so an exception while reading the row leaves
                // the panel able to try again.
                levelbuttoninst.islevelbuttonpressed = true;
            }
        }
    }

    /// <summary>
    /// Loads a special level. It mirrors the regular path but adds the row's special letter to the
    /// letters and its special words to the word list. It skips the unlock-based coin, silkworm and
    /// timed modifiers. It also sets setHint and isPlaying, which the regular path does not touch.
    /// </summary>
    public void startthegamewhenspeciallevelsadded()
    {
        GameManager.instance.starttime = System.DateTime.Now;
        levelbuttoninst.crossbutton.interactable = false;
        GameManager.instance.isspeciallevelplaying = true;
        GameManager.instance.setHint = true;
        GameManager.instance.isPlaying = true;
        AudioManager.instance.playButtonSound("generic_button tap");
        string commonletter;
        // This local hides the levelWords field, so the field keeps whatever the regular path last
        // stored.
        string levelWords;
        List<Dictionary<string, object>> packLevels = GameManager.instance.GamePuzzles[GameManager.instance.packName];
        commonletter = Convert.ToString(packLevels[levelNo]["Common Letter"]);
        if (commonletter.Length > 0)
        {
            GameManager.instance.commonLetter = commonletter;
        }
        else
        {
            GameManager.instance.commonLetter = string.Empty;
        }

        string spletter = Convert.ToString(packLevels[levelNo]["Special Letter"]);
        if (spletter.Length > 0)
        {
            GameManager.instance.specialletter = spletter;
        }
        else
        {
            GameManager.instance.specialletter = string.Empty;
        }

        string spwords = Convert.ToString(packLevels[levelNo]["Special Words"]);
        if (spwords.Length > 0)
        {
            GameManager.instance.specialwords = spwords;
        }
        else
        {
            GameManager.instance.specialwords = string.Empty;
        }

        // Example: Words "CAT,SAT" and Special Words "SEA" become "CAT,SAT,SEA", so special words
        // count as level answers.
        string words = Convert.ToString(packLevels[levelNo]["Words"]) + "," + spwords;
        string extraWords = Convert.ToString(packLevels[levelNo]["Extra Words"]);
        GameManager.instance.playingLevel = (1 + levelNo).ToString();
        GameManager.instance.playingCluster = Convert.ToString(packLevels[levelNo]["Cluster"]);
        GameManager.instance.playingLevelID = Convert.ToString(packLevels[levelNo]["Level ID"]);

        if (!string.IsNullOrEmpty(commonletter))
        {
            levelWords = Convert.ToString(packLevels[levelNo]["Letters"]);
            // Example: Letters "A,B", Special Letter "S" and Common Letter "E" give "A,B,S,E". The
            // loop below removes E from inputLetters, but S stays as a playable tile.
            levelWords = Convert.ToString(packLevels[levelNo]["Letters"]) + "," + spletter + "," + commonletter;
        }
        else
        {
            levelWords = Convert.ToString(packLevels[levelNo]["Letters"]) + "," + spletter;
        }

        levelWords = levelWords.Replace(" ", string.Empty);
        string[] words_letters = levelWords.Split(',');
        List<string> letters_list = words_letters.ToList();

        for (int i = 0; i < letters_list.Count; i++)
        {
            if (!string.IsNullOrEmpty(commonletter))
            {
                if (letters_list[i] == commonletter)
                {
                    letters_list.Remove(letters_list[i]);
                    break;
                }
            }
            if (letters_list[i].Length > 1)
            {
                GameManager.instance.doubleLetter = letters_list[i];
            }
        }

        GameManager.instance.inputLetters = (letters_list);
        levelWords = levelWords.Replace(",", string.Empty);
        GameManager.instance.inputString = levelWords.Trim();
        GameManager.instance.getAllCahracters(levelWords);
        words = words.Replace(" ", string.Empty);
        GameManager.instance.allWords = (words);

        if (extraWords.Length > 0)
        {
            GameManager.instance.extraWords = extraWords;
        }
        else
        {
            GameManager.instance.extraWords = string.Empty;
        }
        GameManager.instance.addGameBoard();
    }
}
