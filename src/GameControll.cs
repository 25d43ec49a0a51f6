/*
 * Runs one level of a letter-tracing word puzzle in a Unity scene. It reads a level row from
 * GameManager.instance.GamePuzzles, builds a board of hidden-word containers and a panel of letter
 * tiles, checks each traced word against the board words and the extra words, and writes progress
 * to Data.Instance and the cloud save. startTheGame, or startTheGamewhenSpecialwordsareadded for a
 * special replay, fills GameManager's level fields; startLevel then turns them into local lists
 * and calls addWordsAl, which lays out the rows and builds the letter panel. During play,
 * addWordToSelectedContainer grows or backtracks the traced path, checkForWord judges it, and
 * bToGame ends the level once allWords is empty. Hints, shuffling, the extra-word claim meter,
 * silkworm and timed words, and the first-play tutorials all read and write the same shared lists
 * and flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using TMPro;
using System.Linq;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// MonoBehaviour that owns the gameplay scene's board, letter panel, trace line and HUD. Its
/// inspector fields are scene objects and prefabs, and its lists hold the state of the level being
/// played.
/// </summary>
public class GameControll : MonoBehaviour
{
    /// <summary>
    /// Container for the board rows. addWordsAl divides its RectTransform height by the row count
    /// and its width by the letters per row to size each tile.
    /// </summary>
    public GameObject wordBoard;
    public GameObject rowObj;
    public GameObject wordContainer;
    /// <summary>
    /// Tile prefab for both board letters and the traced-word preview. addWordsAl writes its
    /// LayoutElement size on the prefab itself, so tiles instantiated after that inherit the size.
    /// </summary>
    public GameObject cahracterObj;
    /// <summary>
    /// Parent that receives the instantiated letter panel.
    /// </summary>
    public GameObject drawPanel;

    /// <summary>
    /// Tutorial pieces: the pointing hand, the dimmed backdrop, the instruction text and a looping
    /// hint animation, switched on and off by ShowTutorial and the tutorial coroutines.
    /// </summary>
    public GameObject handImg;
    public GameObject tutbg;
    public GameObject tuttext;
    public GameObject tutanimhint;

    /// <summary>
    /// Letter panel prefabs chosen by letter count. panel_3 to panel_8 serve 3 to 8 panel letters;
    /// for levels with a common letter, the _1 set below serves 4 to 9 letters, mapped to panel_3_1
    /// to panel_8_1.
    /// </summary>
    public GameObject panel_3;
    public GameObject panel_4;
    public GameObject panel_5;
    public GameObject panel_6;
    public GameObject panel_7;
    public GameObject panel_8;
    public GameObject panel_3_1;
    public GameObject panel_4_1;
    public GameObject panel_5_1;
    public GameObject panel_6_1;
    public GameObject panel_7_1;
    public GameObject panel_8_1;
    public GameObject WC;
    /// <summary>
    /// Hint button animation shown when a hint lands; disablehintanim hides it 0.4 s later.
    /// </summary>
    public GameObject hintAnim;
    /// <summary>
    /// Grid shape of the board. calculateWords overwrites these from the word count before each
    /// layout, so startLevel does not use the initial values.
    /// </summary>
    public int total_rows = 3;
    public int total_words = 2;
    public int total_characters = 2;
    public GameObject connectorPanel;
    public GameObject selectedWordContainer;
    public GameObject QuitPanel;
    public GameObject gameboard;
    /// <summary>
    /// Hint price label and the free-hint tap image. Start and showHintWord swap between them
    /// according to the cloud save's freeHint flag.
    /// </summary>
    public GameObject hintcointextObj;
    public GameObject hintTapImg;
    public GameObject hintCoin;
    /// <summary>
    /// HUD panel that shifts 27 units left when the silkworm counter is visible.
    /// </summary>
    public GameObject clusterIndicationPanel;
    public GameObject videoCountObj;
    public GameObject adRewards;
    public TextMeshProUGUI coinsText;
    public Image clusterImage;
    public Button addButton;
    public Button extraWordButton;
    private float coinpos;
    public bool isboardreset;
    public int Hintcount;
    public TextMeshProUGUI collectedExtraWordText;
    public TextMeshProUGUI TotalCliamText;
    public int collectedExtraWord;
    /// <summary>
    /// Claims made so far, loaded from Data.Instance. Below 2 the claim threshold stays at 5; from
    /// 2 on, each claim raises it by 5.
    /// </summary>
    public int cliamCount;
    public Button ClaimBt;
    public Image progressBar;
    public GameObject Claimpanelinst;
    public GameObject cliamPanel;
    /// <summary>
    /// Extra words needed before the claim button turns on; extrawordCount is compared with it.
    /// </summary>
    public int TotalClaim = 5;
    public GameObject extraWord;
    public int themebackroundcount;
    public GameObject ThemeName;
    public TextMeshProUGUI themenme;
    /// <summary>
    /// Silkworm words the level can still show. A hint on a silkworm tile lowers it, and
    /// GetNextSilkWormWord sets it to zero when no word qualifies.
    /// </summary>
    public int silkwormwordscount;
    public GameObject silkworm;
    /// <summary>
    /// Silkworms collected this level. A non-zero value sends level completion to the silkworm
    /// reward screen instead of the level-complete screen.
    /// </summary>
    public int collectedsilkwormcount;
    public TextMeshProUGUI collectedsilkwormtext;
    /// <summary>
    /// Timed words still to hand out. getTimedWords takes one each time it runs while the count is
    /// positive.
    /// </summary>
    public int timerWordsCount;
    public string timedletterscount;
    /// <summary>
    /// Seconds shown on the timed letter's panel tile, taken from the level's Time column, or 0
    /// when that column is blank.
    /// </summary>
    public float timedletterinsec;
    public int AllwordCount;
    public GameObject currentWord;
    /// <summary>
    /// Becomes true in showWord once no board word is left hidden.
    /// </summary>
    private bool addPuzzle;
    /// <summary>
    /// Board words not yet revealed, keyed by word and pointing at their container on the board. A
    /// repeated word keeps its first container. showWord removes entries, and hints reach letter
    /// tiles through it.
    /// </summary>
    public Dictionary<string, GameObject> wordsToFind = new Dictionary<string, GameObject>();
    /// <summary>
    /// Letter position shared by all hints. Each hint uncovers the letter at this index in some
    /// unrevealed word, and the index only advances once no word has a hintable letter there. It is
    /// reset to 0 at level start.
    /// </summary>
    private int currentIndex;
    /// <summary>
    /// Board words still to find, ordered by length and then alphabetically. checkForWord removes
    /// each found word, and bToGame completes the level when the list is empty.
    /// </summary>
    public List<string> allWords = new List<string>();
    /// <summary>
    /// Bonus words from the level's Extra Words column. They are not on the board, but finding one
    /// feeds the claim meter.
    /// </summary>
    public List<string> extraWords = new List<string>();
    /// <summary>
    /// Words that carry coins. The level data fills this only when the player is on their furthest
    /// unlocked level.
    /// </summary>
    public List<string> coinWords = new List<string>();
    /// <summary>
    /// Words from the Special Words column. Hints pick from these first while the special letter is
    /// on the panel, and showWord removes each one as it is found.
    /// </summary>
    public List<string> specialletterwords = new List<string>();
    public string specialletter = string.Empty;
    public string commonletter = string.Empty;
    public string silkwormword = string.Empty;
    public string timedWord = string.Empty;
    /// <summary>
    /// Words found this level, in the order found, plus words pre-revealed on a special replay. The
    /// cluster 1 tutorials check its first and second entries.
    /// </summary>
    public List<string> collectedWords = new List<string>();
    /// <summary>
    /// Panel tiles in the current trace, in drag order; their names are joined to spell the traced
    /// word.
    /// </summary>
    public List<GameObject> allWordsGobjects = new List<GameObject>();
    /// <summary>
    /// Comma-joined found words kept in Data.Instance and the cloud save; saveWordTocompletedDict
    /// appends to it.
    /// </summary>
    public string collectedWordsString = string.Empty;
    /// <summary>
    /// Panel letter that shows a countdown. getTimedletters copies it from newtimedletter, which
    /// holds the level's Timed Letters value.
    /// </summary>
    public string timedletter = string.Empty;
    public string newtimedletter = string.Empty;
    /// <summary>
    /// Trace points copied into the LineRenderer by dLine and cleared by FadeTo once the line has
    /// faded.
    /// </summary>
    public List<Vector3> pointsList = new List<Vector3>();
    /// <summary>
    /// Every extra word ever found, stored as word_pack_level entries joined by commas. The same
    /// word can therefore be earned again on a different level, but not twice on one level.
    /// </summary>
    public string CompletedExtraWordsString = string.Empty;
    /// <summary>
    /// Copy of the chosen silkworm word. addWordsAl restores silkwormword from it when the silkworm
    /// container still exists.
    /// </summary>
    public string silkwormrefe = string.Empty;
    /// <summary>
    /// Row objects created by addWordsAl, destroyed and recreated each time the board is laid out.
    /// </summary>
    List<GameObject> allRows = new List<GameObject>();
    /// <summary>
    /// Word most recently placed by addWordsAl; checkcollectedword also reads it.
    /// </summary>
    public string wordString = string.Empty;
    /// <summary>
    /// Containers of coin words, filled by addWordsAl. ShowTut2_1 walks the tutorial hand across
    /// the first one.
    /// </summary>
    public List<GameObject> coinWordsList = new List<GameObject>();
    public Text nextbtn;
    public GameObject tapImg;
    public GameObject cP;
    /// <summary>
    /// Trace line, added to this object as a component in Start.
    /// </summary>
    public LineRenderer line;
    public Color c1 = Color.yellow;
    public Color c2 = Color.red;
    public GameObject touch;
    public int lengthOfLineRenderer = 20;
    /// <summary>
    /// Extra words counted toward the next claim. The value is saved to Data.Instance and the cloud
    /// save, and each claim lowers it by TotalClaim.
    /// </summary>
    public int extrawordCount = 0;
    Transform levelcompletes;
    public Animator basketAnimator;
    public TextMeshProUGUI hintCoinText;
    public TextMeshProUGUI shuffleCoinText;
    public TextMeshProUGUI freehintscounttext;
    public TextMeshProUGUI passCoinsText;
    /// <summary>
    /// Switched on when the last word is found or completion begins; the start methods switch it
    /// off again.
    /// </summary>
    public GameObject tocuhEnable;
    public GameObject HudCoin;
    public Image GameTopBg;
    public Button hintButton;
    public Button shuffleButton;
    /// <summary>
    /// Set when the claim panel opens. While it is true, bToGame does not complete the level.
    /// </summary>
    public bool isClaimOn = false;
    public bool isExtrawordsClaiming = false;
    public GameObject Alert;
    public bool isQuitPress = false;
    public bool showtutorialanim = false;
    public TextMeshProUGUI ExtrawordsAlert;
    public TextMeshProUGUI totalLevelsText;
    public GameObject Arrow;
    public GameObject Arrowmove;
    /// <summary>
    /// Run of board words found without a wrong trace. Every third one shows a praise banner, and a
    /// wrong word resets the run to 0.
    /// </summary>
    public int MottoPatchCount = 0;
    public GameObject MottoPatch;
    public GameObject Tailormade;
    /// <summary>
    /// Alternates which banner the third word shows: MottoPatch when false, Tailormade when true.
    /// </summary>
    public bool patchPlay = false;
    public GameObject claimGreenOn;
    public bool touchesdisable;
    /// <summary>
    /// Set when the last word carries a coin, the timed word or the timed letter. bToGame and the
    /// level-up sound then run after 0.75 s instead of 0.4 s.
    /// </summary>
    public bool delayinlevelcomplete;
    /// <summary>
    /// When true, the Adds button is hidden. startLevel sets it false unless the level being played
    /// is the furthest unlocked one.
    /// </summary>
    public bool showAddAnimating;
    public GameObject Adds;
    public bool timedOut;
    /// <summary>
    /// World positions of the panel's letter tiles in child order, index-aligned with puzzlstr.
    /// shuffleWords uses them as target slots, and the tutorials aim the hand at them.
    /// </summary>
    public List<Vector3> allWordPos = new List<Vector3>();
    /// <summary>
    /// Panel letters in child order, read from GameManager.instance.inputLetters when the panel is
    /// built.
    /// </summary>
    public List<string> puzzlstr = new List<string>();
    /// <summary>
    /// Ease used by the shuffle tweens. extraAnimSpeed is both the tween time and the destroy
    /// delay, in seconds, for tiles flying into the extra-word basket.
    /// </summary>
    Ease animType = Ease.InOutBack;
    float extraAnimSpeed = 0.5f;
    public List<GameObject> hintFound = new List<GameObject>();
    /// <summary>
    /// Words a hint has looked at; the silkworm and timed-word pickers skip them.
    /// </summary>
    public List<string> hintwords = new List<string>();
    public List<string> hintletters = new List<string>();
    /// <summary>
    /// Maps a word to the number of leading letters hints have revealed (currentIndex + 1 at the
    /// time). addWordsAl uses it to redraw those letters after a rebuild and to keep their coins
    /// hidden.
    /// </summary>
    public Dictionary<string, int> hintwordsshown = new Dictionary<string, int>();
    UILineConnector lineConnector;
    public Cliam claimpanelinst;
    public ShopManager shopinstance;
    public bool specialLevelRewards;
    /// <summary>
    /// Letter index that addWordsAl marks with the silkworm on the silkworm word.
    /// </summary>
    public int currentsilkwormwordindex;
    public int updatedsilkwormindex;
    public Vector3 silkwormpos;
    /// <summary>
    /// Board containers currently carrying the silkworm and the timer; each is null when none is
    /// assigned.
    /// </summary>
    public GameObject silkWormWordObject;
    public GameObject timedWordObject;
    /// <summary>
    /// Containers of words that are pre-revealed on a special replay.
    /// </summary>
    public List<GameObject> specialwordObject;
    /// <summary>
    /// The live letter panel instance. The start methods destroy it and set the field to null, so
    /// addWorddsToConnectingpanle builds a fresh one.
    /// </summary>
    public GameObject connectingPanel;
    /// <summary>
    /// Animator controller put back on the panel tiles after shuffleWords removes their Animators.
    /// </summary>
    public RuntimeAnimatorController wCon;
    private int index;
    /// <summary>
    /// Common-letter tile found at the panel's centre height during a shuffle; it keeps its place
    /// while the other tiles move.
    /// </summary>
    private GameObject centerTile;
    /// <summary>
    /// Completion guard. It is set when the level-complete path starts, so later bToGame calls do
    /// nothing, and cleared at each level start.
    /// </summary>
    private bool isChecking;
    public bool claimon;
    public bool shownHintOncoin;
    public bool showhintonSilkworm;
    public bool showsilkwormgameobject;
    public bool showhintonTimedWords;
    /// <summary>
    /// Number of hints this level that landed on coin tiles.
    /// </summary>
    public int HintShownCoins;
    public bool showhintword;
    /// <summary>
    /// Container of the word the hint loop is currently examining.
    /// </summary>
    private GameObject wordObjFound;
    /// <summary>
    /// Set just before CheckAnyTouch so that it dismisses an open tutorial; CheckAnyTouch clears it
    /// again.
    /// </summary>
    private bool disableCurrentTut;
    /// <summary>
    /// Number of candidate words the hint loop scans.
    /// </summary>
    private int keyCount;
    /// <summary>
    /// Panel position of the timed letter, where ShowTut5_1 places its hint animation.
    /// </summary>
    private Vector3 timedLetterpos;
    /// <summary>
    /// Time left on the timed word, sampled by ShowTut3_1.
    /// </summary>
    private float timedWordTime;
    /// <summary>
    /// Marks that the silkworm tutorial has reached its second step, so the next CheckTUT call
    /// closes it.
    /// </summary>
    private bool tappedonce;
    /// <summary>
    /// Unity start hook. It registers this object as GameManager.instance.puzzleManager, restores
    /// saved counters into fields and HUD text, and sets up the trace LineRenderer. It then lays
    /// out the board through startLevel, using the level data GameManager already holds, and sets
    /// up the claim and free-hint buttons.
    /// </summary>
    void Start()
    {
        // OnGamePause and showHintWord reach this controller again through
        // GameManager.instance.puzzleManager.
        GameManager.instance.puzzleManager = gameObject;

        delayinlevelcomplete = false;
        PlayerPrefs.SetString("specialLevelReward", "false");
        GameManager.instance.isPauseMenuActive = false;
        GameManager.instance.isPlaying = true;
        // Adds is hidden with its idle clip when a reward was already claimed. Otherwise it is
        // shown, animating and clickable.
        showAddAnimating = Data.Instance.isaddrewardclaim;
        if (showAddAnimating)
        {
            Adds.GetComponent<Animator>().enabled = true;
            Adds.GetComponent<Animator>().Play("AddIdle");
            Adds.SetActive(false);
        }
        else if (Adds != null)
        {
            Adds.SetActive(true);
            Adds.GetComponent<Animator>().enabled = true;
            Adds.GetComponent<Animator>().Play("ADDANIMATING");
            Adds.GetComponent<Button>().enabled = true;
        }
        videoCountObj.GetComponent<TextMeshProUGUI>().text = GameManager.instance.currentVideoAdsWatched.ToString();
        hintwordsshown.Clear();
        Destroy(connectingPanel);
        // Counters come from Data.Instance and the cloud save so the HUD carries over from earlier
        // sessions. startTheGame replaces the level-specific ones from the level row.
        silkwormwordscount = Data.Instance.m_silkwormwordcount;
        collectedsilkwormcount = Data.Instance.m_collectedsilkwormwordcount;
        collectedsilkwormtext.text = collectedsilkwormcount.ToString();
        timerWordsCount = Data.Instance.m_timedwordcount;
        coinsText.text = Data.Instance.m_Chips.ToString();
        extrawordCount = Google.CloudSave.Instance.Data.extraWordCount;
        TotalClaim = Data.Instance.m_totalClaim;
        TotalCliamText.text = TotalClaim.ToString();
        cliamCount = Data.Instance.m_claimount;
        collectedExtraWord = Data.Instance.m_collectedExtrawordCount;
        CompletedExtraWordsString = Google.CloudSave.Instance.Data.collectedExtraWordsString;
        collectedWordsString = Data.Instance.m_collectedwords;

        Hintcount = Data.Instance.m_HintCount;
        // The trace line is built in code: 45 units wide, with 50 cap and 90 corner vertices for
        // rounded ends and joints, and world-space points. It stays white until checkForWord
        // recolours it.
        line = this.gameObject.AddComponent<LineRenderer>();
        line.material = new Material(Shader.Find("Mobile/Particles/Alpha Blended"));
        line.startWidth = 45f;
        line.endWidth = 45f;
        line.alignment = LineAlignment.TransformZ;

        line.numCapVertices = 50;
        line.numCornerVertices = 90;
        // Zero positions keep the line invisible until dLine adds points.
        line.positionCount = 0;
        line.startColor = Color.white;
        line.endColor = Color.white;
        line.useWorldSpace = true;
        line.colorGradient.mode = GradientMode.Fixed;

        pointsList = new List<Vector3>();
        collectedWords = new List<string>();

        // startLevel here works from the level fields GameManager already holds; only startTheGame
        // reads a fresh row from the puzzle table.
        updateCoins();
        startLevel();
        collectedExtraWordText.text = extrawordCount.ToString();
        ClaimBt.enabled = false;
        tapImg.SetActive(false);

        #region claim definitions
        // Before any claim has been made, the threshold is forced to 5 and saved to both stores.
        if (cliamCount == 0)
        {
            TotalClaim = 5;
            TotalCliamText.text = TotalClaim.ToString();
            Data.Instance.m_totalClaim = TotalClaim;
            Google.CloudSave.Instance.Data.totalClaim = Data.Instance.m_totalClaim;
        }

        // With enough extra words, the claim button is enabled and lit, and the tap hint loops.
        // The same block recurs in both start methods.
        if (extrawordCount >= TotalClaim)
        {
            tapImg.SetActive(true);
            claimGreenOn.SetActive(true);
            claimGreenOn.GetComponent<Animator>().enabled = true;
            claimGreenOn.GetComponent<Animator>().Play("ClaimButtonOn");
            ClaimBt.enabled = true;
            tapImg.GetComponent<Animator>().Play("TapLoop");

        }
        #endregion
        // Per-level flags that record whether a hint landed on a coin, silkworm or timed tile.
        shownHintOncoin = false;
        showhintonSilkworm = false;
        showhintonTimedWords = false;
        HintShownCoins = 0;
        GameManager.instance.LevelNumberChanged = false;
        StartCoroutine(AssignBackgroundImageForTopBGAndLevelValuesForHUD());
        // In free-hint mode the coin price is hidden, and the tap image shows how many free hints
        // remain.
        if (Google.CloudSave.Instance.Data.freeHint == true)
        {
            hintCoin.SetActive(false);
            hintcointextObj.SetActive(false);
            hintTapImg.SetActive(true);
            freehintscounttext.text = Google.CloudSave.Instance.Data.countOfFreeHint.ToString();
            hintTapImg.GetComponent<Animator>().Play("TapLoop");
        }
    }
    /// <summary>
    /// Loads and starts the level at GamePuzzles[m_CurrentCluster][m_CurrentLevel - 1]. It clears
    /// the previous trace, resets per-level state and copies the row's columns into GameManager
    /// fields, then calls startLevel to build the board and ShowTutorial. m_CurrentLevel must be a
    /// 1-based number within that cluster's list.
    /// </summary>
    public void startTheGame()
    {
       
        GameManager.instance.currentSelectedObject = null;
        GameManager.instance.pointsList.Clear();
        GameManager.instance.isTouchMoved = false;
        // The child count is captured first. Destroy takes effect at the end of the frame, so
        // child indices stay valid throughout the loop.
        for (int i = selectedWordContainer.transform.childCount, a = 0; a < i; a++)
        {
            Destroy(selectedWordContainer.transform.GetChild(a).gameObject);
        }
        allWordsGobjects.Clear();

        // Clears any leftover trace line.
        removecolor();
        delayinlevelcomplete = false;
        timedOut = false;
        // Stores the level start time on GameManager.
        GameManager.instance.starttime = System.DateTime.Now;
        Destroy(connectingPanel);
        AdsManager.Instance.HIDEAD();
        hintwordsshown.Clear();
        // Same Adds toggle as in Start, but with the AddsAnim clip. There is no null check on Adds
        // in this path.
        if (showAddAnimating)
        {               
            Adds.GetComponent<Animator>().enabled = true;
            Adds.GetComponent<Animator>().Play("AddIdle");
            Adds.SetActive(false);
        }
        else
        {
            Adds.SetActive(true);
            Adds.GetComponent<Animator>().enabled = true;
            Adds.GetComponent<Animator>().Play("AddsAnim");
        }
        specialletter = string.Empty;
        commonletter = string.Empty;
        hintwords = new List<string>();
        showhintword = false;
        GameManager.instance.isPlaying = true;
        tocuhEnable.SetActive(false);
        isChecking = false;
        currentIndex = 0;
        silkwormword = string.Empty;
        silkWormWordObject = null;
        timedWord = string.Empty;
        timedWordObject = null;
        specialletterwords.Clear();
        specialwordObject.Clear();
        hintwords.Clear();
        timedletter = string.Empty;
        GameManager.instance.coinWords = string.Empty;
        GameManager.instance.doubleLetter = string.Empty;
        GameManager.instance.isspeciallevelplaying = false;
        // Level numbers are 1-based and rows are 0-based, so level "3" reads row 2.
        int currentSelectedLevel = int.Parse(Data.Instance.m_CurrentLevel) - 1;
        string letters;
        List<Dictionary<string, object>> clusterLevels = GameManager.instance.GamePuzzles[Data.Instance.m_CurrentCluster];
        string tempAllWordsString = System.Convert.ToString(clusterLevels[currentSelectedLevel]["Words"]);
        string tempExtrWordsString = System.Convert.ToString(clusterLevels[currentSelectedLevel]["Extra Words"]);
        GameManager.instance.playingLevel = (1 + currentSelectedLevel).ToString();
        GameManager.instance.playingLevelID = System.Convert.ToString(clusterLevels[currentSelectedLevel]["Level ID"]);
        StartCoroutine(AssignBackgroundImageForTopBGAndLevelValuesForHUD());
        // The optional common letter is published to GameManager; startLevel copies it back into
        // commonletter.
        commonletter = System.Convert.ToString(clusterLevels[currentSelectedLevel]["Common Letter"]);
        if (commonletter.Length > 0)
        {
            GameManager.instance.commonLetter = commonletter;
        }
        else { GameManager.instance.commonLetter = string.Empty; }

        // A common letter is appended to the letter list. For example, Letters "A,B,C" with Common
        // Letter "D" gives "A,B,C,D".
        if (!string.IsNullOrEmpty(commonletter))
        {
            letters = System.Convert.ToString(clusterLevels[currentSelectedLevel]["Letters"]);
            letters = System.Convert.ToString(clusterLevels[currentSelectedLevel]["Letters"]) + "," + commonletter;
            // Setting the field to null after the Destroy above lets addWorddsToConnectingpanle
            // pass its early-return check and build a new panel.
            connectingPanel = null;
        }
        else
        {
            letters = System.Convert.ToString(clusterLevels[currentSelectedLevel]["Letters"]);
            connectingPanel = null;
        }

        // Spaces are removed before splitting, so "A, B" and "A,B" give the same entries.
        letters = letters.Replace(" ", string.Empty);
        string[] chArray = letters.Split(',');
        List<string> chList = chArray.ToList<string>();

        // Removes the first entry equal to the common letter and stops there. Entries scanned
        // before it that are longer than one character are recorded as the double letter, with the
        // last such entry winning.
        for (int a= 0;a< chList.Count;a++)
        {
            if (!string.IsNullOrEmpty(commonletter)&& chList[a] == commonletter)
            {
                chList.Remove(chList[a]);
                break;
            }
            else
            {
                if (chList[a].Length > 1)
                {
                    GameManager.instance.doubleLetter = chList[a];
                }
            }
        }
        // inputLetters therefore holds the panel tiles without the common letter, and its count
        // picks the panel prefab.
        GameManager.instance.inputLetters = chList;

        // inputString is the same letters joined without commas, common letter included, for
        // example "ABCD". Its length caps board word length and hint positions.
        letters = letters.Replace(",", string.Empty);
        GameManager.instance.inputString = letters.Trim();
        GameManager.instance.getAllCahracters(letters);
        // Words lose their spaces but keep their commas; startLevel splits them.
        tempAllWordsString = tempAllWordsString.Replace(" ", string.Empty);
        GameManager.instance.allWords = tempAllWordsString;
        if (tempExtrWordsString.Length > 0)
        {
            GameManager.instance.extraWords = tempExtrWordsString;
        }
        else
        {
            GameManager.instance.extraWords = string.Empty;
        }
        // Coin words apply only on the frontier: the playing cluster must be at least the unlocked
        // pack, and the level at least the unlocked level. With unlocked level 7, playing level 7
        // loads coin words, while replaying level 5 does not.
        bool isCoinLevelEnabled = false;
        int selectedCluster = GameManager.instance.getPlayingClusterNumber();
        int currentUnLockedCluster = GameManager.instance.getCurrentUnlockedPack();
        int unlockedLevel = 1;
        int playingLevel = int.Parse(GameManager.instance.playingLevel);
        if (Data.Instance.m_CurrentLevel != string.Empty)
        {
            unlockedLevel = int.Parse(Data.Instance.m_CurrentLevel);
        }

        if (selectedCluster >= currentUnLockedCluster && playingLevel >= unlockedLevel)
        {
            isCoinLevelEnabled = true;
        }
        if (isCoinLevelEnabled)
        {
            string tempcoinWordsString = System.Convert.ToString(clusterLevels[currentSelectedLevel]["Coin Words"]);

            if (tempcoinWordsString.Length > 0)
            {
                GameManager.instance.coinWords = tempcoinWordsString;
            }
        }
        else
        {
            GameManager.instance.coinWords = string.Empty;
        }

        // Silkworm and timed-word counts come from the row, and the silkworm HUD icon follows the
        // silkworm count.
        silkwormwordscount = System.Convert.ToInt16(clusterLevels[currentSelectedLevel]["Silkworm Words"]);
        GameManager.instance.silkwormwords = silkwormwordscount;

        if (silkwormwordscount > 0)
        { silkworm.SetActive(true); }
        else { silkworm.SetActive(false); }
        collectedsilkwormtext.text = collectedsilkwormcount.ToString();
        timerWordsCount = System.Convert.ToInt16(clusterLevels[currentSelectedLevel]["Timed Words"]);
        GameManager.instance.timedWords = timerWordsCount;
        // A blank Time column gives 0 seconds for the timed letter.
        if (!string.IsNullOrEmpty(clusterLevels[currentSelectedLevel]["Time"].ToString()))
        {
            timedletterinsec = System.Convert.ToInt32(clusterLevels[currentSelectedLevel]["Time"]);
        }
        else { timedletterinsec = 0; }
        GameManager.instance.timedletter_sec = timedletterinsec;
        // A non-empty Special Letter marks the level as special on GameManager.
        specialletter = System.Convert.ToString(clusterLevels[currentSelectedLevel]["Special Letter"]);
        if (specialletter.Length > 0)
        {
            GameManager.instance.specialletter = specialletter;
            GameManager.instance.isSpecialLevel = true;
        }
        else { GameManager.instance.specialletter = string.Empty; }
        string tempSpecialWordsString = System.Convert.ToString(clusterLevels[currentSelectedLevel]["Special Words"]);
        if (tempSpecialWordsString.Length > 0)
        {
            GameManager.instance.specialwords = tempSpecialWordsString;
        }
        else { GameManager.instance.specialwords = string.Empty; }

        // The timed letter is published on GameManager; startLevel copies it into newtimedletter.
        newtimedletter = System.Convert.ToString(clusterLevels[currentSelectedLevel]["Timed Letters"]);
        GameManager.instance.timedletters = newtimedletter;
        collectedWords = new List<string>();
     
        
        // Claim-ready visuals, as in Start.
        if (extrawordCount >= TotalClaim)
        {
            tapImg.SetActive(true);
            claimGreenOn.SetActive(true);
            claimGreenOn.GetComponent<Animator>().enabled = true;
            claimGreenOn.GetComponent<Animator>().Play("ClaimButtonOn");
            ClaimBt.enabled = true;
            tapImg.GetComponent<Animator>().Play("TapLoop");
        }
       
        // Per-level hint flags are cleared before layout.
        shownHintOncoin = false;
        showhintonSilkworm = false;
        showhintonTimedWords = false;
        HintShownCoins = 0;
        GameManager.instance.LevelNumberChanged = false;

        // ShowTutorial runs after startLevel because it needs the letter panel and allWordPos that
        // the layout builds.
        startLevel();
        ShowTutorial();
    }
    /// <summary>
    /// Runs the completion path of bToGame without checking the words, the claim panel or the ad
    /// screen. It saves progress and opens the silkworm reward screen if silkworms were collected,
    /// otherwise the level-complete screen. The level-up sound follows after the AddSound delay.
    /// </summary>
    public void CheatLevelComplete()
    {
        MottoPatchCount = 0;
        isChecking = true;
        tocuhEnable.SetActive(true);

        cahngeClusterAfterCompletion();
        if (collectedsilkwormcount>0)
        {
            GameManager.instance.showrewardclaimforcollectingsilkworms();
        }
        else
        {
            GameManager.instance.isTutorialActive = false;
            GameManager.instance.showLevelComplete();
        }
        touch.SetActive(true);
        StartCoroutine("AddSound");
        
    }
    /// <summary>
    /// Restarts the level being played as its special variant. It marks the level in PlayerPrefs
    /// under "IsSpecialPlayed" plus the Level ID, adds the Special Words to the board word list and
    /// the special letter to the panel, then calls startLevel. Unlike startTheGame, it reads the
    /// row from GameManager.instance.playingCluster and does not run ShowTutorial.
    /// </summary>
    public void startTheGamewhenSpecialwordsareadded()
    {
        delayinlevelcomplete = false;
        hintwords.Clear();
        hintwordsshown.Clear();

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        int level = int.Parse(GameManager.instance.playingLevel);
        // The analytics level number is sent as playingLevel - 1.
        parameters.Add("levelNo", level - 1);
        parameters.Add("clusterName", GameManager.instance.currentClusterDisplayName);
        parameters.Add("score", Data.Instance.m_Chips);
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.SPECIAL_LEVEL_PLAYED, parameters);
        Destroy(connectingPanel);
        shownHintOncoin = false;
        showhintonSilkworm = false;
        showhintonTimedWords = false;
        HintShownCoins = 0;
        commonletter = string.Empty;
        GameManager.instance.isPlaying = true;
        tocuhEnable.SetActive(false);
        isChecking = false;
        currentIndex = 0;
        silkwormword = string.Empty;
        silkWormWordObject = null;
        timedWord = string.Empty;
        timedWordObject = null;
        specialwordObject.Clear();

        // The row index comes from playingLevel, 1-based as in startTheGame.
        int currentSelectedLevel = int.Parse(GameManager.instance.playingLevel) - 1;

        GameManager.instance.isspeciallevelplaying = true;
        string letters;
        List<Dictionary<string, object>> clusterLevels = GameManager.instance.GamePuzzles[GameManager.instance.playingCluster];

        // addWordsAl checks this flag to pre-reveal the words outside the special list.
        // GameManager.WriteToFile runs right after it.
        PlayerPrefs.SetString("IsSpecialPlayed" + GameManager.instance.playingLevelID, "TRUE");
        GameManager.instance.WriteToFile();
        specialletter = System.Convert.ToString(clusterLevels[currentSelectedLevel]["Special Letter"]);
        if (specialletter.Length > 0)
        {
            GameManager.instance.specialletter = specialletter;
        }
        else { GameManager.instance.specialletter = string.Empty; }
        commonletter = System.Convert.ToString(clusterLevels[currentSelectedLevel]["Common Letter"]);
        if (commonletter.Length > 0)
        {
            GameManager.instance.commonLetter = commonletter;
        }
        else { GameManager.instance.commonLetter = string.Empty; }
        string tempSpecialWordsString = System.Convert.ToString(clusterLevels[currentSelectedLevel]["Special Words"]);
        if (tempSpecialWordsString.Length > 0)
        {
            GameManager.instance.specialwords = tempSpecialWordsString;
        }
        else { GameManager.instance.specialwords = string.Empty; }
        // Board words are the regular and special lists joined: "AT,TEA" and "SEAT" give
        // "AT,TEA,SEAT".
        string tempAllWordsString = System.Convert.ToString(clusterLevels[currentSelectedLevel]["Words"])+","+ tempSpecialWordsString;
        string tempExtrWordsString = System.Convert.ToString(clusterLevels[currentSelectedLevel]["Extra Words"]);
        GameManager.instance.playingLevel = (1 + currentSelectedLevel).ToString();
        // playingCluster is rewritten from the row's Cluster column.
        GameManager.instance.playingCluster = System.Convert.ToString(clusterLevels[currentSelectedLevel]["Cluster"]);
        GameManager.instance.playingLevelID = System.Convert.ToString(clusterLevels[currentSelectedLevel]["Level ID"]);
        StartCoroutine(AssignBackgroundImageForTopBGAndLevelValuesForHUD());

        // The special letter always goes on the panel, with any common letter placed before it.
        // For example, "A,B,C" with common "D" and special "E" gives "A,B,C,D,E".
        if (!string.IsNullOrEmpty(commonletter))
        {
            letters = System.Convert.ToString(clusterLevels[currentSelectedLevel]["Letters"]);
            letters = System.Convert.ToString(clusterLevels[currentSelectedLevel]["Letters"]) + "," + commonletter+"," + specialletter;
            connectingPanel = null;
        }
        else
        {
            letters = System.Convert.ToString(clusterLevels[currentSelectedLevel]["Letters"])+ "," + specialletter;
            connectingPanel = null;
        }

       
        letters = letters.Replace(" ", string.Empty);
        string[] chArray = letters.Split(',');
        List<string> chList = chArray.ToList<string>();

        // Same common-letter removal and double-letter scan as in startTheGame.
        for (int a = 0; a < chList.Count; a++)
        {
            if (!string.IsNullOrEmpty(commonletter) && chList[a] == commonletter)
            {
                chList.Remove(chList[a]);
                break;
            }
            else
            {
                if (chList[a].Length > 1)
                {
                    GameManager.instance.doubleLetter = chList[a];
                }
            }
        }
        GameManager.instance.inputLetters = chList;

        letters = letters.Replace(",", string.Empty);
        GameManager.instance.inputString = letters.Trim();
        GameManager.instance.getAllCahracters(letters);
        tempAllWordsString = tempAllWordsString.Replace(" ", string.Empty);
        GameManager.instance.allWords = tempAllWordsString;
        if (tempExtrWordsString.Length > 0)
        {
            GameManager.instance.extraWords = tempExtrWordsString;
        }
        else
        {
            GameManager.instance.extraWords = string.Empty;
        }
        // Same frontier test for coin words as in startTheGame.
        bool isCoinLevelEnabled = false;
        int selectedCluster = GameManager.instance.getPlayingClusterNumber();
        int currentUnLockedCluster = GameManager.instance.getCurrentUnlockedPack();
        int unlockedLevel = 1;
        int playingLevel = int.Parse(GameManager.instance.playingLevel);
        if (Data.Instance.m_CurrentLevel != string.Empty)
        {
            unlockedLevel = int.Parse(Data.Instance.m_CurrentLevel);
        }
        if (selectedCluster >= currentUnLockedCluster && playingLevel >= unlockedLevel)
        {
            isCoinLevelEnabled = true;
        }
        if (isCoinLevelEnabled)
        {
            string tempcoinWordsString = System.Convert.ToString(clusterLevels[currentSelectedLevel]["Coin Words"]);

            if (tempcoinWordsString.Length > 0)
            {
                GameManager.instance.coinWords = tempcoinWordsString;
            }
        }
        else
        {
            GameManager.instance.coinWords = string.Empty;
        }

        silkwormwordscount = System.Convert.ToInt16(clusterLevels[currentSelectedLevel]["Silkworm Words"]);
        GameManager.instance.silkwormwords = silkwormwordscount;
        if (silkwormwordscount > 0)
        { silkworm.SetActive(true); }
        else { silkworm.SetActive(false); }
        collectedsilkwormtext.text = collectedsilkwormcount.ToString();
        timerWordsCount = System.Convert.ToInt16(clusterLevels[currentSelectedLevel]["Timed Words"]);
        GameManager.instance.timedWords = timerWordsCount;
        if (!string.IsNullOrEmpty(clusterLevels[currentSelectedLevel]["Time"].ToString()))
        {
             timedletterinsec = System.Convert.ToInt32(clusterLevels[currentSelectedLevel]["Time"]);
        }
        else{ timedletterinsec = 0; }
        GameManager.instance.timedletter_sec = timedletterinsec;
        newtimedletter = System.Convert.ToString(clusterLevels[currentSelectedLevel]["Timed Letters"]);
        GameManager.instance.timedletters = newtimedletter;
        collectedWords = new List<string>();



        if (extrawordCount >= TotalClaim)
        {
            tapImg.SetActive(true);
            claimGreenOn.SetActive(true);
            claimGreenOn.GetComponent<Animator>().enabled = true;
            claimGreenOn.GetComponent<Animator>().Play("ClaimButtonOn");
            ClaimBt.enabled = true;
            tapImg.GetComponent<Animator>().Play("TapLoop");
        }
       
        GameManager.instance.LevelNumberChanged = false;

        startLevel();
    }

    /// <summary>
    /// Waits 0.1 s, then writes the HUD level label as playingLevel over the number of levels in
    /// packName, for example "4 / 20". It then loads the top background: from Map Backgrounds for a
    /// normal pack, or ThemeBackgrounds/Theme plus themeLevelNumber for a theme level. If the
    /// sprite fails to load, the current one stays.
    /// </summary>
    private IEnumerator AssignBackgroundImageForTopBGAndLevelValuesForHUD()
    {
        yield return new WaitForSeconds(0.1f);
        string gpack = GameManager.instance.packName;
        List<Dictionary<string, object>> clusterLevels = GameManager.instance.GamePuzzles[GameManager.instance.packName];
        int totalLevels = clusterLevels.Count;
        int bgIndex = 0;
        totalLevelsText.text = GameManager.instance.playingLevel + " / " + totalLevels.ToString();
        if (gpack != string.Empty && !GameManager.instance.isThemelevel)
        {
            // The pack name must be a word, a space and a number, because part [1] goes through
            // int.Parse.
            String[] splitWords = gpack.Split(new Char[] { ' ' });
            if (splitWords != null)
            {
                int clusterNumber = int.Parse(splitWords[1]);
                if (bgIndex >= 15)
                {
                    bgIndex = 0;
                }
                else
                {
                    bgIndex += 1;
                }

                Sprite mapBG = Resources.Load("Map Backgrounds/Background" + bgIndex, typeof(Sprite)) as Sprite;
                // After SetNativeSize, the image is placed at y = -541 in its parent.
                if (mapBG != null)
                {
                    GameTopBg.GetComponent<Image>().sprite = mapBG;
                    GameTopBg.SetNativeSize();
                    GameTopBg.transform.localPosition = new Vector2(GameTopBg.transform.localPosition.x, -541);
                }
            }
        }
        else if (GameManager.instance.isThemelevel)
        {
            int bgLevel = GameManager.instance.themeLevelNumber;
            Sprite mapBG = Resources.Load("ThemeBackgrounds/Theme" + bgLevel, typeof(Sprite)) as Sprite;
            if (mapBG != null)
            {
                GameTopBg.GetComponent<Image>().sprite = mapBG;
                GameTopBg.SetNativeSize();
                GameTopBg.transform.localPosition = new Vector2(GameTopBg.transform.localPosition.x, -541);
            }
        }
    }

    /// <summary>
    /// Turns GameManager's level fields into the lists used during play and builds the board. It
    /// resets the per-level pickers, decides whether the Adds button shows, loads the pack icon,
    /// and splits the extra, coin and special word strings. It then filters and sorts the board
    /// words, sizes the grid with calculateWords and lays it out with addWordsToBoard. For clusters
    /// above 10 it shows a banner ad once per startLevelClicked.
    /// </summary>
    void startLevel()
    {
        videoCountObj.transform.parent.gameObject.SetActive(true);
        // The video-ad counter is reset to 5 at each level start.
        GameManager.instance.currentVideoAdsWatched = 5;
        videoCountObj.GetComponent<TextMeshProUGUI>().text = GameManager.instance.currentVideoAdsWatched.ToString();
        videoCountObj.SetActive(true);
        showhintword = false;
        hintwords = new List<string>();
        extraWords = new List<string>();
        silkwormword = string.Empty;
        silkWormWordObject = null;
        timedWord = string.Empty;
        timedWordObject = null;
        specialletterwords.Clear();
        coinWordsList.Clear();
        coinWords.Clear();
        hintwords.Clear();
        int selectedCluster = GameManager.instance.getPlayingClusterNumber();
        int currentUnLockedpack = GameManager.instance.getCurrentUnlockedPack();
        string currentLevel = GameManager.instance.playingLevel;
        int unlockedLevel = int.Parse(Data.Instance.m_CurrentLevel);
        // showAddAnimating keeps its value only on the furthest unlocked level. Any other cluster,
        // or an earlier level of the unlocked cluster, clears it, so the Adds button shows.
        if (selectedCluster > currentUnLockedpack)
        {
            showAddAnimating = false;
        }

        if (selectedCluster < currentUnLockedpack)
        {
            showAddAnimating = false;
        }

        if (selectedCluster == currentUnLockedpack)
        {
            if (int.Parse(currentLevel) < unlockedLevel)
            {
                showAddAnimating = false;
            }
        }

        // Pack icon loaded from Resources as PackIcons/icon_ plus the cluster number.
        Sprite clusterIcon = Resources.Load("PackIcons/icon_" + selectedCluster, typeof(Sprite)) as Sprite;

        clusterImage.sprite = clusterIcon;
        clusterImage.SetNativeSize();

        if (GameManager.instance.commonLetter.Length > 0)
        {
            commonletter = GameManager.instance.commonLetter;
        }
        if (showAddAnimating)
        {            
            Adds.GetComponent<Animator>().enabled = true;
            Adds.GetComponent<Animator>().Play("AddIdle");
            Adds.SetActive(false);
        }
        else
        {
            Adds.SetActive(true);
            Adds.GetComponent<Animator>().enabled = true;
            Adds.GetComponent<Animator>().Play("AddsAnim");
            Adds.GetComponent<Button>().enabled = true;               
        }

        // silkwormword was cleared above, so this always resets the collected silkworm count to 0
        // for the new level.
        if (silkwormword == string.Empty)
        {
            collectedsilkwormcount = 0;

            collectedsilkwormtext.text = collectedsilkwormcount.ToString();
           
        }

        // Comma-separated strings become lists. An empty string leaves the list that was just
        // emptied above unchanged.
        if (GameManager.instance.extraWords.Length > 0)
        {
            string[] words = GameManager.instance.extraWords.Split(',');
            extraWords = words.ToList<string>();
        }
        if (GameManager.instance.coinWords.Length > 0)
        {
            string[] words = GameManager.instance.coinWords.Split(',');
            coinWords = words.ToList<string>();
        }
        silkwormwordscount = GameManager.instance.silkwormwords;
        timerWordsCount = GameManager.instance.timedWords;
        newtimedletter = GameManager.instance.timedletters;
        timedletterinsec = GameManager.instance.timedletter_sec;
        if (GameManager.instance.specialletter.Length > 0)
        {
            specialletter = GameManager.instance.specialletter;
        }
        if (GameManager.instance.specialwords.Length > 0)
        {
            string[] words = GameManager.instance.specialwords.Split(',');
            specialletterwords = words.ToList<string>();
        }

        // While the silkworm counter is visible, the cluster panel moves 27 units left of its
        // current position; otherwise its position is written back unchanged.
        var panelPosition = clusterIndicationPanel.transform.GetComponent<RectTransform>().anchoredPosition;
        if (silkwormwordscount > 0)
        {
            silkworm.SetActive(true);
            clusterIndicationPanel.GetComponent<RectTransform>().anchoredPosition = new Vector3(panelPosition.x - 27, panelPosition.y, 0);
        }
        else
        {
            silkworm.SetActive(false);
            clusterIndicationPanel.GetComponent<RectTransform>().anchoredPosition = new Vector3(panelPosition.x, panelPosition.y, 0);
        }

        // Board words are taken by length, from 2 up to the panel letter count, with each length
        // sorted alphabetically, so allWords runs shortest first. With "TEA,AT,EAT,ATE" and 3
        // letters the order is AT, then ATE, EAT, TEA. Words shorter than 2 or longer than the
        // letter count are dropped.
        int inputStringLetter = GameManager.instance.inputString.Length;

        string[] chArray = GameManager.instance.allWords.Split(',');
        List<string> chList = chArray.ToList<string>();
        for (int character = 2; character <= inputStringLetter; character++)
        {
            List<string> wList = chList.Where(w => w.Length == character).ToList<string>();
            if(wList.Count >0)
            {
                wList.Sort();
                allWords.AddRange(wList);
            }
        }

        // The grid shape depends on the final word count, so it is computed before layout.
        calculateWords(allWords.Count);
        addWordsToBoard();

        string currCluster = GameManager.instance.playingCluster;
        string[] splitWords = currCluster.Split(' ');
        // The cluster number is the integer after the space in playingCluster.
        int clusterNumber = int.Parse(splitWords[1]);

        if (AdsManager.Instance != null)
        {
            // Banner ads start after cluster 10, shown once per startLevelClicked; the flag is
            // cleared after showing.
            if (clusterNumber > 10)
            {

                if (GameManager.instance.startLevelClicked)
                {
                    AdsManager.Instance.ShowBannerAD();
                    GameManager.instance.startLevelClicked = false;
                }
            }
        }
    }

    /// <summary>
    /// Fixed price labels: 25 for a hint (the amount showHintWord charges) and 50 for a pass.
    /// Shuffle shows no price.
    /// </summary>
    void updateCoins()
    {
        hintCoinText.text = 25.ToString();
        shuffleCoinText.text = string.Empty;
        passCoinsText.text = 50.ToString();
    }

    /// <summary>
    /// Two words per row gives rows = ceil(n/2), so 7 words give 3 + 1 = 4 rows. From 17 words on,
    /// there are three per row and rows = n/3 + n%3, so 17 words give 5 + 2 = 7 rows and 21 slots.
    /// Spare slots become empty containers in addWordsAl.
    /// </summary>
    public void calculateWords(int totalWords)
    {
        total_rows = ((totalWords / 2) + (totalWords % 2));
        total_words = 2;
        if (totalWords >= 17)
        {
            total_rows = (totalWords / 3) + (totalWords % 3);
            total_words = 3;
        }
    }
    /// <summary>
    /// Debug helper: calls Globals.Instance.UpdateChips with 2000 and refreshes the coin label.
    /// </summary>
    public void addCoinsDebug()
    {
        Globals.Instance.UpdateChips(2000, Data.Instance.m_Chips, 1f, null);
        coinsText.text = Data.Instance.m_Chips.ToString();
    }
    /// <summary>
    /// Single entry point for board layout; it delegates to addWordsAl.
    /// </summary>
    public void addWordsToBoard()
    {
        addWordsAl();
    }

    /// <summary>
    /// Picks a random silkworm word from board words that are not coin words, not found, not the
    /// current silkworm, not already hinted and not the timed word. With no candidate, the silkworm
    /// is cleared and silkwormwordscount set to 0. With a zero count, both silkworm names are
    /// cleared.
    /// </summary>
    private void GetNextSilkWormWord()
    {
        showhintonSilkworm = false;
        string current = silkwormword;
        if (silkwormwordscount > 0)
        {
            List<string> validwords = new List<string>();
            foreach (string s in allWords)
            {
                if ((!coinWords.Contains(s)) && !collectedWords.Contains(s) && s != current && !hintwords.Contains(s) && s != timedWord)
                {
                    validwords.Add(s);
                }
            }
            if (validwords.Count > 0)
            {
                silkwormword = validwords[UnityEngine.Random.Range(0, validwords.Count)];
                silkwormrefe = silkwormword;
            }
            else
            {
                silkwormword = string.Empty;
                silkwormrefe = string.Empty;
                 silkwormwordscount = 0;
            }
        }
        else
        {
            silkwormword = string.Empty;
            silkwormrefe = string.Empty;
        }

    }
    /// <summary>
    /// Picks a random timed word with the same filter as the silkworm picker, except that it
    /// excludes the silkworm word. It takes one from timerWordsCount on every call while the count
    /// is positive. With no candidate, the count is zeroed and then drops to -1, which still fails
    /// the &gt; 0 test. timedWord is cleared first, so it stays empty when nothing is picked.
    /// </summary>
    void getTimedWords()
    {
        string current = timedWord;
        timedWord = string.Empty;
        if (timerWordsCount > 0)
        {
            List<string> validwords = new List<string>();
            foreach (string s in allWords)
            {
                if ((!coinWords.Contains(s)) && !collectedWords.Contains(s) && s != current && !hintwords.Contains(s) && s != silkwormword)
                {
                        validwords.Add(s);                   
                }
            }

            if (validwords.Count > 0)
            {
                timedWord = validwords[UnityEngine.Random.Range(0, validwords.Count)];
            }
            else
            {
                timerWordsCount = 0;
            }
            timerWordsCount--;
        }
    }

    /// <summary>
    /// Copies the level's timed letter into timedletter; addWorddsToConnectingpanle calls this
    /// before marking panel tiles.
    /// </summary>
    public void getTimedletters()
    {
        timedletter = newtimedletter;
    }


    /// <summary>
    /// Lays out the board. It destroys old rows, settles the silkworm and timed words, creates
    /// total_rows rows and fills them column by column with word containers, each as wide as its
    /// column. It then sizes the tiles, builds the letter panel and applies the coin, silkworm,
    /// timer and special-replay marks. Words already in collectedWords, or partly hinted, keep
    /// their revealed letters.
    /// </summary>
    void addWordsAl()
    {
        List<Dictionary<string, object>> clusterLevels = GameManager.instance.GamePuzzles[GameManager.instance.playingCluster];
        // Rows from a previous layout are destroyed and the list is cleared before new rows are
        // made.
        int totalRowsObj = allRows.Count;
        if (totalRowsObj > 0)
        {
            for (int i = 0; i < totalRowsObj; i++)
            {
               GameObject rowInst = allRows[i];
               Destroy(rowInst);
            }
        }
        allRows.Clear();

        GameObject lastCharObj = null;
        bool hasFirstCharacter= false;
        int wordInd = 0;
        int inputStringLetter = GameManager.instance.inputString.Length;
        int lineMaxWidth;
        Rect rectbg = wordBoard.transform.GetComponent<RectTransform>().rect;
        lineMaxWidth = (int)rectbg.width;

        // If a silkworm container already exists, the saved word is restored; otherwise a new
        // silkworm word is chosen.
        if (!string.IsNullOrEmpty(silkwormword) && silkWormWordObject != null)
        {
            silkwormword = silkwormrefe;
        }
        else
        {
            GetNextSilkWormWord();
        }

        // A timed word is picked at each layout and its tick sound starts. With music off, the
        // audio source still plays, but at volume 0.
        getTimedWords();
        if (!string.IsNullOrEmpty(timedWord))
        {
            AudioManager.instance.playtimedwordsound("timer tick_full");
            if (!Data.Instance.isMusicOn)
            {
                AudioManager.instance.timedWordaudioSource.volume = 0;
                AudioManager.instance.timedWordaudioSource.Play();
            }
        }


        // Rows are parented without keeping their world position and forced to unit scale.
        for (int i = 0; i < total_rows; i++)
        {
            GameObject rowInst = Instantiate(rowObj);
            rowInst.transform.SetParent(wordBoard.transform, false);
            rowInst.transform.GetComponent<RectTransform>().localScale = Vector3.one;
            rowInst.transform.GetComponent<RectTransform>().localScale = Vector3.one;
            allRows.Add(rowInst);
        }
        // Column widths: words run shortest first and fill down each column, so the last word of a
        // column is its longest. Column 0 uses allWords[total_rows - 1], and the last column uses
        // the final word. With lengths 3,3,3,4,4,5,5 and 4 rows, the column widths are 4 and 5 and
        // totalLetters is 9.
        string currWord = allWords[(total_rows - 1)];
        string lastWord = allWords[(allWords.Count - 1)];

        int rowIndex = 0;
        int wordLengthIndex = 0;
        int totalLetters = 0;
        List<int> wordLetters = new List<int>();
        wordLetters.Add(currWord.Length);
        totalLetters = totalLetters + currWord.Length;
        wordLetters.Add(lastWord.Length);
        totalLetters = totalLetters + lastWord.Length;
        int wordLength = wordLetters[wordLengthIndex];
        // With 17 or more words there is a middle column. Its width comes from allWords[2 *
        // total_rows - 1] and is inserted between the first and last widths.
        if (allWords.Count >= 17)
        {
            wordLetters.Insert(1, allWords[((total_rows * 2) - 1)].Length);
            totalLetters = totalLetters + allWords[((total_rows * 2) - 1)].Length;
        }
        // rowIndex advances after every container and wraps to 0 after the last row. Word 0 goes
        // to row 0, word 1 to row 1, and word total_rows starts the next column, whose width is
        // then read from wordLetters.
        for (int i = 0; i < total_rows; i++)
        {
            for (int j = 0; j < total_words; j++)
            {
                GameObject instWordCont = Instantiate(wordContainer);
                WordContainer wordContainerInst = instWordCont.GetComponent<WordContainer>();
                GameObject containerTransform = allRows[rowIndex];
                instWordCont.transform.SetParent(containerTransform.transform, false);


                // Rows with 14 or more letters across get a spacing of 60 between containers.
                if (totalLetters >= 14)
                {
                    allRows[rowIndex].GetComponent<HorizontalLayoutGroup>().spacing = 60;
                }

                bool isCoin = false;
                bool isSilkword = false;
                bool issTimer = false;
                bool iSpecialWord = false;
                bool isEmpty = false;
                // Slots past the end of allWords become empty containers.
                if (wordInd < allWords.Count)
                {
                    wordString = allWords[wordInd];
                    // Found words are not put back into wordsToFind, and a repeated word keeps its
                    // first container.
                    if (!wordsToFind.ContainsKey(wordString) && !collectedWords.Contains(wordString))
                    {
                        wordsToFind.Add(wordString, instWordCont);
                    }
                    // Mark precedence: silkworm overrides coin, timed overrides both, and the
                    // special-replay mark overrides all of them.
                    if (coinWords.Contains(wordString))
                    {
                        isCoin = true;
                        isSilkword = false;
                    }

                    if (silkwormword != null)
                    {
                        if (silkwormword == wordString)
                        {
                            isCoin = false;
                            isSilkword = true;
                        }
                    }
                    if (timedWord != null)
                    {
                        if (timedWord == wordString)
                        {
                            isCoin = false;
                            isSilkword = false;
                            issTimer = true;
                        }
                    }
                    Dictionary<string, object> dictIt = clusterLevels[0];
                    // On a replay of a special level, every word not in the special list is marked
                    // for pre-reveal.
                    if (!specialletterwords.Contains(wordString) && PlayerPrefs.GetString("IsSpecialPlayed" + GameManager.instance.playingLevelID) == "TRUE" && GameManager.instance.isspeciallevelplaying)
                    {
                        iSpecialWord = true;
                        isCoin = false;
                        isSilkword = false;
                        issTimer = false;
                    }
                }
                else
                {
                    isEmpty = true;
                }
                // Each container is recorded in at most one of the coin, silkworm, timed or
                // special slots.
                if (isCoin)
                {
                    coinWordsList.Add(instWordCont);
                }
                else if (isSilkword)
                {
                    silkWormWordObject = instWordCont;
                }
                else if (issTimer)
                {
                    timedWordObject = instWordCont;
                }
                else if (iSpecialWord)
                {
                    specialwordObject.Add(instWordCont);
                }
                // Every container gets wordLength tiles, the width of its column. Positions beyond
                // the word's own length, or every position in an empty slot, become transparent
                // padding with isEmpty set.
                for (int cInWord = 0; cInWord < wordLength; cInWord++)
                {
                    char currentChar = ' ';
                    GameObject charInst = Instantiate(cahracterObj);
                    if (cInWord == 0 && !hasFirstCharacter)
                    {
                        hasFirstCharacter = true;
                        lastCharObj = charInst;
                    }
                    if (cInWord < wordString.Length && !isEmpty)
                    {
                        // Letters of an already-found word are drawn at full scale.
                        if (collectedWords.Contains(wordString))
                        {
                            charInst.GetComponent<WordScript>().letterText.transform.localScale = Vector3.one;
                        }

                        if (cInWord < wordString.Length && !isEmpty)
                        {
                            // The first hintwordsshown[word] letters are redrawn as hinted:
                            // half-transparent white text with a yellow border.
                            if (hintwordsshown.ContainsKey(wordString) && cInWord < hintwordsshown[wordString])
                            {
                                charInst.GetComponent<WordScript>().letterText.transform.localScale = Vector3.one;
                                charInst.GetComponent<WordScript>().letterText.color = new Color(1, 1, 1, 0.5f);
                                charInst.GetComponent<WordScript>().hintBorder.color = Color.yellow;
                                charInst.GetComponent<WordScript>().hintBorder.color = new Color(1, 1, 0, 1);
                            }
                        }
                    }
                    WordScript charIns = charInst.GetComponent<WordScript>();
                    charInst.transform.SetParent(instWordCont.transform, false);
                    // The tile's third child is switched off on every new board tile.
                    if (charInst.transform.GetChild(2).gameObject.activeInHierarchy)
                    {
                        charInst.transform.GetChild(2).gameObject.SetActive(false);
                    }
                    // Real letters set their text, stop the particle effect and count toward the
                    // container's totalLetters. Padding is not counted.
                    if (cInWord < wordString.Length && !isEmpty)
                    {

                        currentChar = wordString[cInWord];
                        charIns.letterText.text = currentChar.ToString();
                        charIns.particelEffect.GetComponent<ParticleSystem>().Stop();
                        wordContainerInst.totalLetters++;
                    }
                    else
                    {
                        charIns.bgRext.GetComponent<Image>().color = Color.clear;
                        charIns.isEmpty = true;
                    }

                    // Tile size is the smaller of board height / rows and board width / letters
                    // across, written to the prefab. For example, 900 high with 4 rows gives 225,
                    // and 1000 wide with 9 letters gives about 111, so tiles are 111 square.
                    Rect rectbg1 = wordBoard.GetComponent<RectTransform>().rect;
                    float maxHeight = rectbg1.height / total_rows;

                    Rect rectbg2 = wordBoard.GetComponent<RectTransform>().rect;
                    float maxWidthOverWord = rectbg2.width / totalLetters;
                    if (maxHeight < maxWidthOverWord)
                    {
                        cahracterObj.GetComponent<LayoutElement>().preferredWidth = maxHeight;
                        cahracterObj.GetComponent<LayoutElement>().preferredHeight = maxHeight;
                    }
                    else
                    {
                        cahracterObj.GetComponent<LayoutElement>().preferredWidth = maxWidthOverWord;
                        cahracterObj.GetComponent<LayoutElement>().preferredHeight = maxWidthOverWord;
                    }
                }
                // Moves to the next row. After the last row it wraps to row 0 and switches to the
                // next column's width, keeping the last width if the list runs out.
                rowIndex++;
                if (rowIndex >= allRows.Count)
                {
                    wordLengthIndex++;
                    if (wordLengthIndex < wordLetters.Count)
                    {
                        wordLength = wordLetters[wordLengthIndex];
                    }
                    rowIndex = 0;
                }
                wordInd++;
            }
        }
        // The first tile was instantiated before the prefab was sized in this pass, so it receives
        // the same size directly.
        float maxHeight1;
        Rect rectbg3 = wordBoard.GetComponent<RectTransform>().rect;
        maxHeight1 = rectbg3.height / total_rows;

        float maxWidthOverWord1 = wordBoard.GetComponent<RectTransform>().rect.width / totalLetters;
        if (maxHeight1 < maxWidthOverWord1)
        {
            lastCharObj.GetComponent<LayoutElement>().preferredWidth = maxHeight1;
            lastCharObj.GetComponent<LayoutElement>().preferredHeight = maxHeight1;
        }
        else
        {
            lastCharObj.GetComponent<LayoutElement>().preferredWidth = maxWidthOverWord1;
            lastCharObj.GetComponent<LayoutElement>().preferredHeight = maxWidthOverWord1;
        }
        // The panel is built after the board; the call returns at once if a panel already exists.
        addWorddsToConnectingpanle();
        // Each coin container gets coin marks on its real letters unless the word was found.
        // Letters already revealed by hints get the mark with the coin image hidden. The mean x of
        // the coin images is stored as the container's centerPoint.
        if (coinWordsList.Count > 0)
        {
            foreach (GameObject cw in coinWordsList)
            {

                foreach (string wd in coinWords)
                {
                    float centerPointOverWord = 0;
                    WordContainer wordContainerAvgPos = cw.GetComponent<WordContainer>();
                    int cwTotLen = wordContainerAvgPos.totalLetters;
                    for (int a = 0; a < cwTotLen; a++)
                    {
                        GameObject cwCh1 = cw.transform.GetChild(a).gameObject;
                        WordScript ws1 = cwCh1.GetComponent<WordScript>();
                        GameObject coinImage = ws1.coinWords.GetComponent<CoinClaim>().coinImage;
                        centerPointOverWord += coinImage.GetComponent<RectTransform>().transform.position.x;
                        
                        coinImage = null;
                        if (!ws1.isEmpty)
                        {
                            if (!collectedWords.Contains(wd))
                            {
                                if (hintwordsshown.ContainsKey(wd))
                                {
                                    if (a < hintwordsshown[wd])
                                    {
                                        ws1.addCoinWords();
                                        ws1.coinWords.GetComponent<CoinClaim>().coinImage.SetActive(false);
                                    }
                                    else
                                    {
                                        ws1.addCoinWords();
                                    }
                                }
                                else
                                {
                                    ws1.addCoinWords();
                                }
                            }
                        }
                    }

                    wordContainerAvgPos.centerPoint = centerPointOverWord / cwTotLen;
                }

            }

        }

        // The silkworm sits on the letter at currentsilkwormwordindex, and silkwormtoreward starts
        // at the word's letter count.
        if (!string.IsNullOrEmpty(silkwormword) && silkWormWordObject != null)
        {
            WordContainer wordContainerAvgPos2 = silkWormWordObject.GetComponent<WordContainer>();
            int cwTotLen2 = wordContainerAvgPos2.totalLetters;
            wordContainerAvgPos2.silkwormtoreward = cwTotLen2;
            for (int a = 0; a < cwTotLen2; a++)
            {

                char currentChar = ' ';
                GameObject cwCh1 = silkWormWordObject.transform.GetChild(a).gameObject;

                WordScript ws1 = cwCh1.GetComponent<WordScript>();

                if (a == currentsilkwormwordindex)
                {
                    currentChar = wordString[a];
                    ws1.addsilkwormWords();
                }
            }
        }
        // A timed word shows its timer on the first letter.
        if (timedWord != null)
        {

            if (timedWordObject != null)
            {
                WordContainer wordContainerAvgPos3 = timedWordObject.GetComponent<WordContainer>();
                int cwTotLen3 = wordContainerAvgPos3.totalLetters;
                for (int a = 0; a < cwTotLen3; a++)
                {
                    char currentChar = ' ';
                    GameObject cwCh1 = timedWordObject.transform.GetChild(a).gameObject;
                    WordScript ws1 = cwCh1.GetComponent<WordScript>();
                    if (a == 0)
                    {
                        currentChar = wordString[a];
                        ws1.addTimertoWords();
                    }
                }
            }
        }

        // On a special replay, each marked container is read back letter by letter, recorded as
        // found, and removed from wordsToFind and allWords. It then plays the reveal animation, so
        // only the special words remain to find.
        if (PlayerPrefs.GetString("IsSpecialPlayed" + GameManager.instance.playingLevelID) == "TRUE" && specialwordObject.Count > 0)
        {
            foreach (GameObject w in specialwordObject)
            {
                string word1 = string.Empty;
                foreach (string word2 in specialletterwords)
                {

                    WordContainer wordContainerFound = w.GetComponent<WordContainer>();

                    WordScript[] wrdSc = w.GetComponentsInChildren<WordScript>();
                    for (int i = 0; i < wordContainerFound.totalLetters; i++)
                    {
                        word1 += wrdSc[i].letterText.text;
                    }

                    collectedWords.Add(word1);
                    wordsToFind.Remove(word1);
                    allWords.Remove(word1);

                    int totLen = wordContainerFound.totalLetters;
                    for (int i = 0; i < totLen; i++)
                    {
                        GameObject chObj = w.transform.GetChild(i).gameObject;
                        chObj.GetComponent<Animator>().enabled = true;
                        chObj.GetComponent<Animator>().Play("WordsAnimation");
                        showhintword = true;
                        showhintword = true;
                        if (hintwordsshown.ContainsKey(word2))
                        {
                            hintwordsshown[word2] = currentIndex + 1;
                        }
                        else
                        {
                            hintwordsshown.Add(word2, currentIndex + 1);
                        }
                    }
                }
            }
        }
        isboardreset = false;
    }

    /// <summary>
    /// Shows the coin image and calls addCoinWords on the first totalLetters WordScript tiles found
    /// under WC.
    /// </summary>
    void addcoins()
    {
        float centerPointOverWord = 0;
        WordScript[] ws1 = WC.GetComponentsInChildren<WordScript>();
        int totLen = WC.GetComponent<WordContainer>().totalLetters;
        for (int i = 0; i < totLen; i++)
        {
            GameObject coinImage = ws1[i].coinWords.GetComponent<CoinClaim>().coinImage;

            centerPointOverWord += coinImage.GetComponent<RectTransform>().transform.position.x;

            coinImage.SetActive(true);
            coinImage = null;
            ws1[i].addCoinWords();
        }
    }
    /// <summary>
    /// Maps the panel letter count to a prefab: 3 to 8 letters give panel_3 to panel_8, and any
    /// other count returns null.
    /// </summary>
    GameObject getPanelForConnecting()
    {
        GameObject obj = null;
        int letterCount = GameManager.instance.inputLetters.Count;
        switch (letterCount)
        {
            case 3:
                obj = panel_3;
                break;
            case 4:
                obj = panel_4;
                break;
            case 5:
                obj = panel_5;
                break;
            case 6:
                obj = panel_6;
                break;
            case 7:
                obj = panel_7;
                break;
            case 8:
                obj = panel_8;
                break;
        }
        return obj;
    }
    /// <summary>
    /// Common-letter variant: 4 to 9 letters give panel_3_1 to panel_8_1, so each prefab serves one
    /// more letter than its plain counterpart. Any other count returns null.
    /// </summary>
    GameObject getPanelForConnectingwhenCommonLetterisadded()
    {
        GameObject obj = null;
        int letterCount = GameManager.instance.inputLetters.Count;
        switch (letterCount)
        {
            case 4:
                obj = panel_3_1;
                break;
            case 5:
                obj = panel_4_1;
                break;
            case 6:
                obj = panel_5_1;
                break;
            case 7:
                obj = panel_6_1;
                break;
            case 8:
                obj = panel_7_1;
                break;
            case 9:
                obj = panel_8_1;
                break;
        }
        return obj;
    }
    /// <summary>
    /// Builds the letter panel once per level. It instantiates the prefab under drawPanel and
    /// labels each child from inputLetters in order. The timed letter gets its countdown,
    /// multi-character entries get a wide background, and each child is named after its uppercase
    /// letters and given a WordManager. Finally it records child positions in allWordPos and has
    /// the UILineConnector compute its lines. The prefab needs at least as many children as
    /// letters.
    /// </summary>
    public void addWorddsToConnectingpanle()
    {
        if (connectingPanel != null)
        {
            return;
        }
        // With a common letter, the _1 prefab set is used.
        if (!string.IsNullOrEmpty(commonletter))
        {
            connectingPanel = Instantiate(getPanelForConnectingwhenCommonLetterisadded());
            connectingPanel.transform.SetParent(drawPanel.transform, false);
            connectingPanel.transform.localPosition = Vector3.zero;
            connectingPanel.transform.localScale = Vector3.one;
            connectingPanel.SetActive(true);
        }
        else if (string.IsNullOrEmpty(commonletter))
        {
            connectingPanel = Instantiate(getPanelForConnecting());
            connectingPanel.transform.SetParent(drawPanel.transform, false);
            connectingPanel.transform.localPosition = Vector3.zero;
            connectingPanel.transform.localScale = Vector3.one;
            connectingPanel.SetActive(true);
        }

        int totalLetters = GameManager.instance.inputLetters.Count;
        puzzlstr = GameManager.instance.inputLetters;

        allWordPos.Clear();
        // timedletter is refreshed before the loop compares letters with it.
        getTimedletters();
        for (int a = 0; a < totalLetters; a++)
        {
            GameObject childWord = connectingPanel.transform.GetChild(a).gameObject;
            GameObject letter = childWord.transform.GetChild(1).gameObject;
            string wordString = puzzlstr[a];

            // The timed letter's tile shows its timer child with timedletterinsec seconds.
            if (wordString == timedletter)
            {
                GameObject timerObj = childWord.transform.GetChild(2).gameObject;
                timerObj.SetActive(true);
                timerObj.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = timedletterinsec.ToString();
            }
            // Entries longer than one character get the DoubleLetterBG sprite at native size.
            if (wordString.Length > 1)
            {
                GameObject letterBG = childWord.transform.GetChild(0).gameObject;
                letterBG.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/DoubleLetterBG");
                letterBG.GetComponent<Image>().SetNativeSize();
            }
            letter.GetComponent<TextMeshProUGUI>().text = wordString.ToString().ToUpper();
            childWord.gameObject.AddComponent<WordManager>();
            // The child's name is what checkForWord and addWordToSelectedContainer read as the
            // tile's letters, so it has to match the case of the board words.
            childWord.name = wordString.ToString().ToUpper();

        }
        // Positions are recorded after labelling, in the same order as puzzlstr.
        for (int cInWord = 0; cInWord < totalLetters; cInWord++)
        {
            GameObject childWord = connectingPanel.transform.GetChild(cInWord).gameObject;
            allWordPos.Add(childWord.transform.position);
        }
        connectingPanel.transform.GetComponent<RectTransform>().localScale = Vector3.one;
        connectingPanel.GetComponent<UILineConnector>().enabled = true;
        connectingPanel.GetComponent<UILineConnector>().calclateLinePos();
    }

    /// <summary>
    /// Copies GameManager's trace points into the line as 2D points (z becomes 0), updating the
    /// position count as it goes. pointsList is cleared only by FadeTo.
    /// </summary>
    void dLine()
    {
        for (int i = 0; i < GameManager.instance.pointsList.Count; i++)
        {
            pointsList.Add(new Vector2(GameManager.instance.pointsList[i].x, GameManager.instance.pointsList[i].y));
            line.positionCount = pointsList.Count;
            line.SetPosition(pointsList.Count - 1, pointsList[pointsList.Count - 1]);
        }
    }
    /// <summary>
    /// Shuffle button handler. It does nothing during the cluster 1 level 1 and 2 and cluster 4
    /// level 8 tutorials until their PlayerPrefs flags are set. Otherwise it dismisses an open
    /// tutorial, disables the button, starts shuffleWords and logs SHUFFLE_TAP.
    /// </summary>
    public void shuffleWordsIngame()
    {
        if(GameManager.instance.playingCluster == "Cluster 1" && GameManager.instance.playingLevel == "1"  && PlayerPrefs.GetString("TUT1_1")!="true") {
             return;
        }
        else if (GameManager.instance.playingCluster == "Cluster 1" && GameManager.instance.playingLevel == "2" && PlayerPrefs.GetString("TUT1_2")!="true")  {
            return;
        }
        if (GameManager.instance.playingCluster == "Cluster 4" && GameManager.instance.playingLevel == "8" && PlayerPrefs.GetString("TUT4_8") != "true")
        {
            return;
        }
        // Until the PlayerPrefs key "false" holds "true", CheckAnyTouch is asked to dismiss the
        // current tutorial.
        if (PlayerPrefs.GetString("false") != "true")
        {
            disableCurrentTut = true;
            CheckAnyTouch();
        }
        shuffleButton.interactable = false;
        touch.SetActive(true);
        AudioManager.instance.playButtonSound("hint");
        Alert.SetActive(false);
        StartCoroutine(shuffleWords());
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("levelNo", GameManager.instance.playingLevel);
        parameters.Add("clusterName", GameManager.instance.currentClusterDisplayName);
        parameters.Add("score", Data.Instance.m_Chips);
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.SHUFFLE_TAP, parameters);
    }

    /// <summary>
    /// Animates a shuffle. After 0.3 s, the line connector is turned off and the tile Animators
    /// removed so tweens can move the tiles. All tiles except the centred common-letter tile gather
    /// at the panel centre, then each moves to a random free slot from allWordPos, drawn without
    /// replacement. At the end the Animators are rebuilt from wCon and the lines recomputed.
    /// </summary>
    private IEnumerator shuffleWords()
    {
        
        yield return new WaitForSeconds(0.3f);
        int wordLength = GameManager.instance.inputLetters.Count;
        connectingPanel.GetComponent<UILineConnector>().enabled = false;
        GameObject wordLetterD = connectingPanel.transform.GetChild(0).gameObject;
        List<Vector3> allWordPosDummy = new List<Vector3>();
        List<Vector3> newallWordPosi = new List<Vector3>();
        newallWordPosi.AddRange(allWordPos);
        for (int a = 0; a < wordLength; a++)
        {
            GameObject childWord = connectingPanel.transform.GetChild(a).gameObject;
            // A common-letter tile within 0.1 units of the panel's centre height stays fixed, and
            // its slot is taken out of the pool. This relies on allWordPos being index-aligned
            // with the children.
            if (childWord.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text == commonletter)
            {
                float yDistance = 0;
                var tilePosition = childWord.transform.position;
                yDistance = Mathf.Abs(tilePosition.y) - Mathf.Abs(connectingPanel.transform.position.y);
                yDistance = Mathf.Abs(yDistance);
                if (yDistance < 0.1)
                {
                    centerTile = childWord.gameObject;
                    newallWordPosi.RemoveRange(a, 1);
                }
            }

            // The Animator is removed so it cannot override the tweened positions.
            Destroy(childWord.GetComponent<Animator>());
            childWord.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
        for (int a = 0; a < wordLength; a++)
        {
            GameObject childWord = connectingPanel.transform.GetChild(a).gameObject;
            if (childWord != centerTile)
            {
                childWord.transform.DOMove(connectingPanel.transform.position, 0.2f).SetEase(animType);
            }

        }

        // Waits for the 0.2 s gather tween before scattering.
        yield return new WaitForSeconds(0.5f);
        allWordPosDummy.AddRange(newallWordPosi);
        for (int a = 0; a < wordLength; a++)
        {
            // Each remaining tile draws one slot and that slot leaves the pool, so no two tiles
            // share a position.
            int randomIndex = UnityEngine.Random.Range(0, allWordPosDummy.Count);
            touch.SetActive(false);
            GameObject childWord = connectingPanel.transform.GetChild(a).gameObject;
            if (childWord != centerTile)
            {
                Vector3 wordPos = allWordPosDummy[randomIndex];
                childWord.transform.DOMove(wordPos, 0.2f).SetEase(animType);
                allWordPosDummy.Remove(wordPos);
            }
        }
        // After the scatter tween, Animators are added back disabled, given wCon and rebound so
        // later Play calls work.
        yield return new WaitForSeconds(0.2f);
        for (int a = 0; a < wordLength; a++)
        {
            GameObject childWord = connectingPanel.transform.GetChild(a).gameObject;
            childWord.AddComponent<Animator>();
            childWord.GetComponent<Animator>().enabled = false;
            childWord.transform.localRotation = Quaternion.Euler(Vector3.zero);
            childWord.GetComponent<Animator>().runtimeAnimatorController = wCon;
            childWord.GetComponent<Animator>().Rebind();
        }
        connectingPanel.GetComponent<UILineConnector>().calclateLinePos();
        shuffleButton.interactable = true;
        touch.SetActive(false);
    }
    /// <summary>
    /// Grows or backtracks the traced path. A new tile is appended, and one preview tile per
    /// character of its name is added to selectedWordContainer. A tile already in the path counts
    /// only when it is second to last: the last tile is popped and reset, its line removed through
    /// WordManager, and its preview tiles destroyed. For example, with path A-B-C, returning to B
    /// pops C, while touching A does nothing.
    /// </summary>
    public void addWordToSelectedContainer(GameObject selectedCharObj)
    {
        if (selectedCharObj != null)
        {
            if (!allWordsGobjects.Contains(selectedCharObj))
            {
                allWordsGobjects.Add(selectedCharObj);

                if (selectedWordContainer != null)
                {
                    for (int i = 0; i < selectedCharObj.name.Length; i++)
                    {
                        GameObject instCharObj = Instantiate(cahracterObj);
                        instCharObj.transform.SetParent(selectedWordContainer.transform, false);
                        instCharObj.GetComponent<LayoutElement>().preferredWidth = 194;
                        instCharObj.GetComponent<LayoutElement>().preferredHeight = 194;
                        WordScript charIns = instCharObj.GetComponent<WordScript>();
                        charIns.wordSelected = true;
                        charIns.letterText.text = selectedCharObj.name[i].ToString();
                        charIns.letterText.color = Color.white;
                        charIns.gameObject.transform.localScale = Vector3.one;
                        instCharObj.GetComponent<RectTransform>().localScale = Vector3.one;
                        instCharObj.GetComponent<Animator>().enabled = true;
                        instCharObj.GetComponent<Animator>().Play("WordBounce");
                    }
                }
            }
            else
            {
                int indexOfObj = allWordsGobjects.IndexOf(selectedCharObj);
                WordManager lineOrder = selectedCharObj.GetComponent<WordManager>();
                int lastID = allWordsGobjects.Count - 2; // if its undo, its length - 2                

                if (indexOfObj - lastID == 0)
                {
                    GameObject obj = allWordsGobjects[lastID + 1];
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    obj.GetComponent<Animator>().enabled = false;
                    allWordsGobjects.RemoveAt(lastID + 1);

                    if (lineOrder != null)
                    {
                        lineOrder.removeLineWhenTracedBack(allWordsGobjects, selectedCharObj);
                    }

                    // Preview tiles are removed from the end, as many as there are characters in
                    // the popped tile's name. Destroy is deferred, so the indices stay valid
                    // inside the loop.
                    int lastChildIndex = selectedWordContainer.transform.childCount - 1;
                    for (int i = 0; i < obj.name.Length; i++)
                    {
                        GameObject poppedWord = selectedWordContainer.transform.GetChild(lastChildIndex - i).gameObject;
                        if (poppedWord != null) Destroy(poppedWord);
                    }
                }
            }
        }

    }
    /// <summary>
    /// Stops the Animator on every traced tile and restores unit scale and zero rotation.
    /// </summary>
    public void diableanimation(GameObject obj)
    {
        for (int i = 0; i < allWordsGobjects.Count; i++)
        {
            allWordsGobjects[i].GetComponent<Animator>().enabled = false;
            allWordsGobjects[i].transform.localScale = Vector3.one;
            allWordsGobjects[i].transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
    }
    /// <summary>
    /// Judges the finished trace. The tile names form the word, which first goes to
    /// checkForWordInBoard for the board reveal. A board word is recorded, turns the line green,
    /// feeds the praise streak and may flag a delayed finish. An extra word is either rejected as
    /// already found or saved and flown to the basket; anything else resets the streak and shakes
    /// the tiles. The line then fades, and bToGame is invoked after 4.5 s in a tutorial, 0.75 s for
    /// a delayed finish, or 0.4 s otherwise.
    /// </summary>
    public void checkForWord()
    {
        if (selectedWordContainer.transform.childCount > 0)
        {
            string finalWord = string.Empty;
            bool havetoshift = false;
            foreach (GameObject charObj in allWordsGobjects)
            {
                if (charObj != null)
                {
                    finalWord += charObj.name;
                }
            }
            // The board reveal starts before allWords is touched, so checkForWordInBoard still
            // finds the word in wordsToFind.
            checkForWordInBoard(finalWord);
            finalWord.ToUpper();
            CheckWordForTut(finalWord);

            if (allWords.Contains(finalWord))
            {
                if (collectedWords != null)
                {
                    if (!collectedWords.Contains(finalWord))
                    {
                        collectedWords.Add(finalWord);
                    }
                }
                AudioManager.instance.playButtonSound("word found 1");
              
                line.startColor = Color.green;
                line.endColor = Color.green;
                // When one word remains, completion is delayed if that word contains the timed
                // letter, is a coin word, or is the timed word.
                if (allWords.Count == 1)
                {
                    string finalWords = allWords[0];
                    for (int i = 0; i < finalWords.Length; i++)
                    {
                        if (finalWords[i].ToString() == timedletter)
                        {
                            delayinlevelcomplete = true;
                            break;
                        }
                    }
                    if (coinWords.Contains(finalWords) || allWords.Contains(timedWord))
                    {
                        delayinlevelcomplete = true;
                    }
                }
                allWords.Remove(finalWord);
                // While words remain, every third consecutive word shows a banner, alternating
                // between the two: the 3rd word shows MottoPatch and the 6th shows Tailormade.
                if (allWords.Count > 0)
                {
                    MottoPatchCount++;
                    if (MottoPatchCount % 3 == 0 && patchPlay == false)
                    {
                        AudioManager.instance.playButtonSound("exclamation popup");
                        MottoPatch.SetActive(true);
                        Tailormade.SetActive(false);
                        MottoPatch.GetComponent<Animator>().enabled = true;
                        MottoPatch.GetComponent<Animator>().Play("WellPatch");
                        patchPlay = true;
                        touch.SetActive(true);
                    }
                    else if (MottoPatchCount % 3 == 0 && patchPlay == true)
                    {
                        AudioManager.instance.playButtonSound("exclamation popup");
                        Tailormade.SetActive(true);
                        MottoPatch.SetActive(false);
                        Tailormade.GetComponent<Animator>().enabled = true;
                        Tailormade.GetComponent<Animator>().Play("WellPatch");
                        Tailormade.SetActive(true);
                        patchPlay = false;

                        if (GameManager.instance.LevelComplete != null)
                        {
                            touch.SetActive(true);
                        }
                    }
                }
                // Traced tiles stop animating and return to rest.
                foreach (GameObject charObj in allWordsGobjects)
                {
                    charObj.GetComponent<Animator>().enabled = false;
                    charObj.transform.localScale = Vector3.one;
                    charObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
                }
                // When the last word is found, this object switches on until a start method turns
                // it off.
                if (allWords.Count <= 0)
                {
                    tocuhEnable.SetActive(true);
                }
            }
            else if (extraWords.Count > 0 && extraWords.Contains(finalWord))
            {
                // An extra word counts once per pack and level; a repeat shows an alert and plays
                // the WrongWord shake.
                if (CheckIfWordExistsinTheCompletedDict(finalWord))
                {
                    AlertforCollectedExtrawords("You have already found this extra word");
                    line.startColor = Color.red;
                    line.endColor = Color.red;
                    int wordLength = GameManager.instance.inputLetters.Count;
                    for (int a = 0; a < wordLength; a++)
                    {
                        GameObject childWord = connectingPanel.transform.GetChild(a).gameObject;
                        childWord.GetComponent<Animator>().Play("WrongWord");
                        finalWord += childWord.name;
                    }
                }
                else
                {
                    // A new extra word also moves the silkworm one letter.
                    if (!string.IsNullOrEmpty(silkwormword))
                    {
                        StartCoroutine(UpdateSilkWormWords());
                    }
                    touch.SetActive(true);
                    
                    line.startColor = Color.yellow;
                    line.endColor = Color.yellow;
                    // havetoshift keeps the preview tiles alive here, because moevExtrawords flies
                    // them to the basket and destroys them itself.
                    havetoshift = true;

                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    parameters.Add("levelNo", GameManager.instance.playingLevel);
                    parameters.Add("clusterName", GameManager.instance.currentClusterDisplayName);
                    parameters.Add("score", Data.Instance.m_Chips);                    
                    AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.EXTRAWORD_CREATE, parameters);

                    SaveWordToCompletedExtraDict(finalWord);                  
                    StartCoroutine(moevExtrawords());
                    int wordLength = GameManager.instance.inputLetters.Count;
                    for (int a = 0; a < wordLength; a++)
                    {
                        GameObject childWord = connectingPanel.transform.GetChild(a).gameObject;
                        childWord.GetComponent<Animator>().Play("dragAnim2");
                        finalWord += childWord.name;
                    }
                }
            }

            else
            {
                // Wrong trace: the streak resets, the line turns red, and an alert appears if the
                // word was already found.
                MottoPatchCount = 0;
                line.startColor = Color.red;
                line.endColor = Color.red;
                if (collectedWords != null)
                {
                    if (collectedWords.Contains(finalWord) && !allWords.Contains(finalWord))
                    {
                        AlertforCollectedExtrawords("You have already found this word");
                    }
                }
                int wordLength = GameManager.instance.inputLetters.Count;
                for (int a = 0; a < wordLength; a++)
                {
                    GameObject childWord = connectingPanel.transform.GetChild(a).gameObject;
                    childWord.GetComponent<Animator>().Play("WrongWord");
                    finalWord += childWord.name;
                }
            }
            // The line fades to transparent over 0.3 s and is then cleared.
            StartCoroutine(FadeTo(0.0F, 0.3f));
            if (!havetoshift)
            {
                foreach (Transform child in selectedWordContainer.transform)
                {
                    Destroy(child.gameObject);
                }
            }
            allWordsGobjects.Clear();

            // A tutorial trace waits longer and ends tutorial mode; bToGame still checks whether
            // the level is complete.
            if (GameManager.instance.isTutorialActive)
            {
                Invoke("bToGame", 4.5f);
                GameManager.instance.isTutorialActive = false;
            }
            else
            {
                if (delayinlevelcomplete)
                {
                    Invoke("bToGame", 0.75f);
                }
                else
                {
                    Invoke("bToGame", 0.4f);
                }

            }
        }
    }
    /// <summary>
    /// After 0.1 s, shows an alert and turns the line blue if wordString is already in
    /// collectedWords.
    /// </summary>
    private IEnumerator checkcollectedword()
    {
        yield return new WaitForSeconds(0.1f);
      
        if (collectedWords != null)
        {
            if (collectedWords.Contains(wordString))
            {
                AlertforCollectedExtrawords("You have already found this word");
                line.startColor = Color.blue;
                line.endColor = Color.blue;
            }
        }
      
    }
    /// <summary>
    /// Shows the alert banner with the given text and plays its YellowAlert clip.
    /// </summary>
    void AlertforCollectedExtrawords(string alerttext)
    {
        ExtrawordsAlert.text = string.Empty;
        Alert.SetActive(true);
        ExtrawordsAlert.text = alerttext;
        Alert.GetComponent<Animator>().Play("YellowAlert");
    }
    /// <summary>
    /// Appends a word to the comma-joined found list and stores the list in Data.Instance and the
    /// cloud save. For example, "AT" followed by "TEA" gives "AT,TEA".
    /// </summary>
    void saveWordTocompletedDict(string collectdwords)
    {
        if (!string.IsNullOrEmpty(collectedWordsString))
        {
            collectedWordsString = collectedWordsString + "," + collectdwords;
        }
        else
        {
            collectedWordsString = collectdwords;
        }
        Data.Instance.m_collectedwords = collectedWordsString;
        Google.CloudSave.Instance.Data.collectedWords = Data.Instance.m_collectedwords;
    }
    /// <summary>
    /// Records an extra word for this pack and level as word_pack_level, for example "TEA_Cluster
    /// 2_4", appended to the comma list in Data.Instance and the cloud save.
    /// </summary>
    void SaveWordToCompletedExtraDict(string ExtrWrd)
    {
        string gPack = GameManager.instance.packName;
        string gLevel = GameManager.instance.playingLevel;
        string wordToSave = ExtrWrd+"_" + gPack+"_"+gLevel;
        if (!string.IsNullOrEmpty(CompletedExtraWordsString))
        {
            CompletedExtraWordsString = CompletedExtraWordsString + "," + wordToSave;
        }
        else
        {
            CompletedExtraWordsString = wordToSave;
        }
        Data.Instance.collectedExtraWordsString = CompletedExtraWordsString;
        Google.CloudSave.Instance.Data.collectedExtraWordsString = Data.Instance.collectedExtraWordsString;
    }
    /// <summary>
    /// Returns true when word_pack_level for the current pack and level is an exact entry of the
    /// completed extra-word list; an empty list gives false.
    /// </summary>
    bool CheckIfWordExistsinTheCompletedDict(string extwrd)
    {
        bool isWordFound = false;
        string gameP = GameManager.instance.packName;
        string gameL = GameManager.instance.playingLevel;
        string wordToFind = extwrd + "_" + gameP + "_" + gameL;
        if (!string.IsNullOrEmpty(CompletedExtraWordsString))
        {
            string[] words = CompletedExtraWordsString.Split(',');
            if (words != null)
            {
                if (words.Count() > 0)
                {
                    if (words.Contains(wordToFind)) { isWordFound = true; }
                }
            }
        }
        return isWordFound;
    }
    /// <summary>
    /// Returns true when the word is an exact entry of collectedWordsString; an empty string gives
    /// false.
    /// </summary>
    bool checkWordIfAlreadyCollected(string collectedwrd)
    {
        bool isAlreadyCollected = false;
        if (!string.IsNullOrEmpty(collectedWordsString))
        {
            string[] words = collectedWordsString.Split(',');
            if (words != null)
            {
                if (words.Count() > 0)
                {
                    if (words.Contains(collectedwrd))
                    {
                        isAlreadyCollected = true;
                    }
                    else { isAlreadyCollected = false; }
                }
            }
        }
        return isAlreadyCollected;
    }
    /// <summary>
    /// Credits one extra word and animates it. It opens the basket, saves the new count to
    /// Data.Instance and the cloud save, and lights the claim button at or above TotalClaim; the
    /// tap hint starts only on reaching the threshold exactly. Each preview tile then flies to the
    /// extra-word icon, 0.05 s apart, and is destroyed when its tween ends. After 0.8 s the basket
    /// closes, the layout is re-enabled and the touch object is switched off.
    /// </summary>
    public IEnumerator moevExtrawords()
    {
        int totalWords = selectedWordContainer.transform.childCount;
        // The layout group stays off while tiles tween, so it does not pull them back into place.
        selectedWordContainer.GetComponent<HorizontalLayoutGroup>().enabled = false;
        basketAnimator.Play("BasketOpen");
        extrawordCount += 1;
        collectedExtraWordText.text = extrawordCount.ToString();
        Data.Instance.m_extraWordCount = extrawordCount;
        Google.CloudSave.Instance.Data.extraWordCount = Data.Instance.m_extraWordCount;
        Google.CloudSave.Instance.SaveData();
        if (extrawordCount == TotalClaim)
        {
            tapImg.SetActive(true);
            tapImg.GetComponent<Animator>().Play("TapStart");        
        }
        if (extrawordCount >= TotalClaim)
        {
                claimGreenOn.SetActive(true);
                claimGreenOn.GetComponent<Animator>().enabled = true;
                claimGreenOn.GetComponent<Animator>().Play("ClaimButtonOn");
                tapImg.GetComponent<Animator>().Play("TapLoop");            
        }
        if (extrawordCount >= TotalClaim)
        {
            ClaimBt.enabled = true;
        }
        foreach (Transform child in selectedWordContainer.transform)
        {
            child.gameObject.transform.DOMove(extraWord.transform.position, extraAnimSpeed);
            Destroy(child.gameObject, extraAnimSpeed);
            yield return new WaitForSeconds(0.05f);
        }
        yield return new WaitForSeconds(0.8f);
        basketAnimator.Play("BasketClose");
        selectedWordContainer.GetComponent<HorizontalLayoutGroup>().enabled = true;
        touch.SetActive(false);
    }

    /// <summary>
    /// Claim button handler; the claim bookkeeping runs 2 s later.
    /// </summary>
    public void OnButtonClick()
    {
        StartCoroutine(IncreasetotalClaim());
    }
    /// <summary>
    /// After 2 s, takes TotalClaim from the extra-word count and hides the claim button when the
    /// remainder is below the threshold; for example, 7 with a threshold of 5 leaves 2. The
    /// threshold then stays at 5 while cliamCount is below 2; otherwise it rises by 5, for example
    /// from 10 to 15.
    /// </summary>
    private IEnumerator IncreasetotalClaim()
    {
        yield return new WaitForSeconds(2.0f);
        extrawordCount -= TotalClaim;
        collectedExtraWordText.text = extrawordCount.ToString();
        Data.Instance.m_extraWordCount = extrawordCount;
        if (extrawordCount < TotalClaim)
        {
            tapImg.SetActive(false);

            ClaimBt.enabled = false;
            claimGreenOn.SetActive(false);
        }

        Google.CloudSave.Instance.Data.extraWordCount = Data.Instance.m_extraWordCount;

        if (cliamCount < 2)
        {
            TotalClaim = 5;
            TotalCliamText.text = TotalClaim.ToString();
            Data.Instance.m_totalClaim = TotalClaim;
            Google.CloudSave.Instance.Data.totalClaim = Data.Instance.m_totalClaim;
        }
        else
        {
            TotalClaim += 5;
            Data.Instance.m_totalClaim = TotalClaim;
            Google.CloudSave.Instance.Data.totalClaim = Data.Instance.m_totalClaim;
            TotalCliamText.text = TotalClaim.ToString();
        }

    }
    /// <summary>
    /// Opens the extra-word claim panel, except during the first two cluster 1 tutorials. The
    /// progress bar fills to extrawordCount / TotalClaim, so 3 of 5 gives 0.6. With enough words,
    /// the claim button becomes interactable and EXTRAWORD_CLAIM is logged.
    /// </summary>
    public void OnExtrawordclick()
    {
        touch.SetActive(true);
        if (PlayerPrefs.GetString("false") != "true")
        {
            disableCurrentTut = true;
            CheckAnyTouch();
        }
        if (GameManager.instance.playingCluster == "Cluster 1" && GameManager.instance.playingLevel == "1" && PlayerPrefs.GetString("TUT1_1")!="true")
        {
            touch.SetActive(false);
            return;
        }
        else if (GameManager.instance.playingCluster == "Cluster 1" && GameManager.instance.playingLevel == "2" && PlayerPrefs.GetString("TUT1_2") != "true")
        {
            touch.SetActive(false);
            return;
        }
        touch.SetActive(true);
        Alert.SetActive(false);
        AudioManager.instance.playButtonSound("generic_button tap");
        cliamPanel.SetActive(true);
        cliamPanel.GetComponent<Cliam>().pixelDustEffect.SetActive(false);
        cliamPanel.GetComponent<Animator>().enabled = true;
        cliamPanel.GetComponent<Animator>().Play("ClaimIn");
        isClaimOn = true;
        GameManager.instance.CurrentActivescreen = GameManager.Screens.ExtraWordClaim;
      
        if (cliamCount == 2)
        {
            progressBar.rectTransform.localScale = new Vector3(1, 1, 1);
        }
        float tofill = (float)extrawordCount / TotalClaim;
        progressBar.fillAmount = tofill;
        if (extrawordCount >= TotalClaim)
        {
            ClaimBt.GetComponent<Button>().interactable = true;
            tapImg.SetActive(true);
            claimGreenOn.SetActive(true);
            claimGreenOn.GetComponent<Animator>().enabled = true;
            claimGreenOn.GetComponent<Animator>().Play("ClaimButtonOn");
            ClaimBt.enabled = true;
            tapImg.GetComponent<Animator>().Play("TapLoop");

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("levelNo", GameManager.instance.playingLevel);
            parameters.Add("clusterName", GameManager.instance.currentClusterDisplayName);
            parameters.Add("score", Data.Instance.m_Chips);
            AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.EXTRAWORD_CLAIM, parameters);
        }
        else
        {
            tapImg.SetActive(false);
            ClaimBt.enabled = false;
        }
    }
    /// <summary>
    /// Plays the HUD coin bounce clip, refreshes the coin label from Data.Instance and passes the
    /// label to Globals.Instance.UpdateChips.
    /// </summary>
    public void playBounceAnimationAfterCoinsCollection()
    {
        HudCoin.GetComponent<Animator>().Play("ClaimBounceLoop");
        coinsText.text = Data.Instance.m_Chips.ToString();
        Globals.Instance.UpdateChips(0, Data.Instance.m_Chips, 2.0f, coinsText);
    }

    /// <summary>
    /// Completes the level when no claim panel or ad claim screen is open, allWords is empty,
    /// completion has not started and the level number is within the pack. Setting isChecking makes
    /// repeat calls from checkForWord's Invoke or the quit panel do nothing. It then saves progress
    /// and shows the silkworm reward screen or the level-complete screen.
    /// </summary>
    public void bToGame()
    {
        List<Dictionary<string, object>> clusterLevels = GameManager.instance.GamePuzzles[GameManager.instance.packName];
        int totalLevels = clusterLevels.Count;
        string currentLevel = GameManager.instance.playingLevel;

        if (!isClaimOn && !AdsManager.Instance.isVideoAdClaimScreenOn && allWords.Count <= 0 && !isChecking && int.Parse(currentLevel) <= totalLevels)
        {
            MottoPatchCount = 0;
            isChecking = true;
            tocuhEnable.SetActive(true);
            cahngeClusterAfterCompletion();
            if(collectedsilkwormcount > 0)
            {
                GameManager.instance.showrewardclaimforcollectingsilkworms();
            }
            else
            {
                GameManager.instance.isTutorialActive = false;
                GameManager.instance.showLevelComplete();
            }
            touch.SetActive(true);
            StartCoroutine("AddSound");
        }
    }
    /// <summary>
    /// Plays the level-up sound after the same 0.75 s or 0.4 s delay used for completion.
    /// </summary>
    private IEnumerator AddSound()
    {
        if (delayinlevelcomplete)
        {
            yield return new WaitForSeconds(0.75f);
        }
        else
        {
            yield return new WaitForSeconds(0.4f);
        }
        AudioManager.instance.playButtonSound("level up");
    }

    /// <summary>
    /// Pause hook: sets the pause-menu flag and pauses the timed-word tick if a timed word is
    /// active.
    /// </summary>
    public void OnGamePause()
    {
        GameManager.instance.isPauseMenuActive = true;
        if (!string.IsNullOrEmpty(GameManager.instance.puzzleManager.GetComponent<GameControll>().timedWord) && AudioManager.instance.timedWordaudioSource != null)
        {
            AudioManager.instance.timedWordaudioSource.Pause();
        }
    }

    /// <summary>
    /// Quit-to-map button. It enables the quit panel's touch panel, plays a tap sound and scales
    /// the quit button to 1.2 over 0.1 s; iTween then calls ScaleDown on this object by name.
    /// </summary>
    public void BackToWordSelection()
    {
        GameManager.instance.isPauseMenuActive = false;
        QuitPanel.GetComponent<QuitActions>().touchPanel.SetActive(true);
         AudioManager.instance.playButtonSound("generic_button tap");
        GameObject quitEffectHolder = QuitPanel.GetComponent<QuitActions>().quitbutton.gameObject;
       
        iTween.ScaleTo(quitEffectHolder, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.1f, "easeType", iTween.EaseType.easeOutSine, "onCompleteTarget", gameObject, "onComplete", "ScaleDown"));       

    }
    /// <summary>
    /// Second half of the quit animation. It scales the button back, shows the map, sets the screen
    /// state after 0.4 s, hides the banner and interstitial ads, logs LEVEL_QUIT and hides any
    /// tutorial pieces.
    /// </summary>
    public void ScaleDown()
    {
        GameObject quitEffectHolder = QuitPanel.GetComponent<QuitActions>().quitbutton.gameObject;
        iTween.ScaleTo(quitEffectHolder, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.1f, "easeType", iTween.EaseType.easeInSine));
        GameManager.instance.addMaptoViewFromGame();
        Invoke("SetScreenToMap", 0.4f);
        AdsManager.Instance.HideBannerAD();
        AdsManager.Instance.DestroyInterstetial();
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("levelNo", GameManager.instance.playingLevel);
        parameters.Add("clusterName", GameManager.instance.currentClusterDisplayName);
        parameters.Add("score", Data.Instance.m_Chips);
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.LEVEL_QUIT, parameters);
        GameManager.instance.isVideoAdRewarded = false;
        tutbg.SetActive(false);
        handImg.SetActive(false);
        tutanimhint.SetActive(false);
        tuttext.SetActive(false);
    } 
    /// <summary>
    /// Invoked by name 0.4 s after quitting; marks the map as both the current and the previous
    /// screen.
    /// </summary>
    public void SetScreenToMap()
    {
        GameManager.instance.CurrentActivescreen = GameManager.Screens.Map;
        GameManager.instance.PreviousActivescreen = GameManager.Screens.Map;
    }

    /// <summary>
    /// Opens the quit panel and logs LEVEL_PAUSED, except during the first two cluster 1 tutorials.
    /// </summary>
    public void OnQuitPress()
    {
        if (GameManager.instance.playingCluster == "Cluster 1" && GameManager.instance.playingLevel == "1" && PlayerPrefs.GetString("TUT1_1") != "true" )
        {
            return; 
        }
        else if (GameManager.instance.playingCluster == "Cluster 1" && GameManager.instance.playingLevel == "2" && PlayerPrefs.GetString("TUT1_2") != "true")
        {
            return;
        }
        Alert.SetActive(false);
        AudioManager.instance.playButtonSound("generic_button tap");
       
        QuitPanel.SetActive(true);
        QuitPanel.GetComponent<Animator>().enabled = true;
        QuitPanel.GetComponent<Animator>().Play("QuitIn");
     
        isQuitPress = true;
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("levelNo", GameManager.instance.playingLevel);
        parameters.Add("clusterName", GameManager.instance.currentClusterDisplayName);
        parameters.Add("score", Data.Instance.m_Chips);
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.LEVEL_PAUSED, parameters);
    }
    public void OnDeviceBackButtonPress()
    {
        Alert.SetActive(false);
    }
    /// <summary>
    /// Closes the quit panel and returns to play. It calls bToGame so a level finished while the
    /// panel was open completes now, and DestroyQuit hides the panel after its closing clip.
    /// </summary>
    public void OnQuitclosebuttonPress()
    {
        QuitPanel.GetComponent<QuitActions>().touchPanel.SetActive(true);
        AudioManager.instance.playButtonSound("generic_button tap");
        QuitPanel.GetComponent<Animator>().enabled = true;
        QuitPanel.GetComponent<Animator>().Play("Quit");
        isQuitPress = false;
        GameManager.instance.CurrentActivescreen = GameManager.Screens.GamePlay;
        bToGame();
        StartCoroutine(DestroyQuit());
    }
    /// <summary>
    /// After 1 s, hides the quit panel and clears the pause flags. If a timed word is still
    /// unfound, its tick restarts at volume 1 with music on, or 0 with music off.
    /// </summary>
    IEnumerator DestroyQuit()
    {
        yield return new WaitForSeconds(1.0f);
        QuitPanel.SetActive(false);
        GameManager.instance.isPauseMenuActive = false;
        GameManager.instance.animationStarted = false;

        if (!string.IsNullOrEmpty(timedWord))
        {
            if (!collectedWords.Contains(timedWord))
            {
                if (Data.Instance.isMusicOn)
                {
                    if (AudioManager.instance.timedWordaudioSource != null)
                    {
                        AudioManager.instance.timedWordaudioSource.volume = 1;
                        AudioManager.instance.timedWordaudioSource.Play();
                    }
                }
                else if (!Data.Instance.isMusicOn)
                {
                    if (AudioManager.instance.timedWordaudioSource != null)
                    {
                        AudioManager.instance.timedWordaudioSource.volume = 0;
                        AudioManager.instance.timedWordaudioSource.Play();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Saves progress after a win, but only advances it when the saved current cluster is the pack
    /// being played. Winning the pack's last level moves to the next cluster at level 1 and sets
    /// clusterCompleted. Winning the furthest unlocked level moves it up by one and sets
    /// LevelNumberChanged. For example, with Cluster 3 unlocked at level 7 of 20: winning 7 saves
    /// 8, winning 20 saves Cluster 4 level 1, and replaying 5 keeps 7. The result is always passed
    /// to saveCurrnelevel.
    /// </summary>
    void cahngeClusterAfterCompletion()
    {
        List<Dictionary<string, object>> clusterLevels = GameManager.instance.GamePuzzles[GameManager.instance.packName];
        int totalLevels = clusterLevels.Count;
        string playedLevel = GameManager.instance.playingLevel;

        string currentCluster = Data.Instance.m_CurrentCluster;
        string unlockedLevel = Data.Instance.m_CurrentLevel;
        // Both names must be a word, a space and a number, because part [1] is parsed as an
        // integer.
        string[] clusterParts = currentCluster.Split(' ');
        int clusterNum = int.Parse(clusterParts[1]);
        string[] packParts = GameManager.instance.packName.Split(' ');
        int packClusterNum = int.Parse(packParts[1]);
        if (clusterNum == packClusterNum)
        {
            string savedLevel = Data.Instance.m_CurrentLevel;
            if (int.Parse(playedLevel) == totalLevels)
            {
                clusterNum += 1;
                currentCluster = clusterParts[0] + " " + clusterNum.ToString();
                unlockedLevel = "1";
                GameManager.instance.clusterCompleted = true;

            }
            else
            {

                if (int.Parse(playedLevel) >= int.Parse(unlockedLevel))
                {
                    int newLevNumber = int.Parse(savedLevel);
                    newLevNumber += 1;
                    unlockedLevel = newLevNumber.ToString();
                    GameManager.instance.LevelNumberChanged = true;
                }

            }

        }
        GameManager.instance.saveCurrnelevel(currentCluster, unlockedLevel);
    }
    /// <summary>
    /// Fades the trace line's alpha from its current value to aValue over aTime seconds, one step
    /// per frame, then empties the line, resets it to white and clears pointsList. At 60 fps with
    /// aTime 0.3, t grows by about 0.056 per frame, so the fade takes about 18 frames. With aTime 0
    /// the step is infinite, so the loop runs once and the reset follows one frame later.
    /// </summary>
    IEnumerator FadeTo(float aValue, float aTime)
    {
        float alpha = line.startColor.a;

        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
        {
            Color newColor = new Color(line.startColor.r, line.startColor.g, line.startColor.b, Mathf.Lerp(alpha, aValue, t));
            line.startColor = newColor;
            line.endColor = newColor;
            yield return null;
        }
        line.positionCount = 0;
        line.startColor = Color.white;
        line.endColor = Color.white;
        pointsList.Clear();
    }

    /// <summary>
    /// Fades the line out over 0.5 s.
    /// </summary>
    void changeColor()
    {
        StartCoroutine(FadeTo(0.0F, 0.5f));
    }

    /// <summary>
    /// Clears the line after a single frame.
    /// </summary>
    public void removecolor()
    {
        StartCoroutine(FadeTo(0.0F, 0.0f));
    }

    /// <summary>
    /// If the traced word is still hidden on the board, reveals it, and moves the silkworm when the
    /// word is not the silkworm word. If a timed word is active and this is a different word,
    /// nothing more happens. Otherwise the next timed word is chosen after 1 s; once the timer has
    /// ended, this happens only while timed words remain, and isTimerEnd is cleared.
    /// </summary>
    public void checkForWordInBoard(string toCheck)
    {
        if (wordsToFind.Keys.Contains(toCheck))
        {
            touch.SetActive(true);
            StartCoroutine(showWord(toCheck));
            if (!string.IsNullOrEmpty(silkwormword) && silkwormword != toCheck)
            {
                StartCoroutine(UpdateSilkWormWords());
            }

            if (!string.IsNullOrEmpty(timedWord) && timedWord != toCheck)
            {
                return;
            }
            if (!GameManager.instance.isTimerEnd)
            {
                StartCoroutine(UpdateNextTimerWord());
            }
            else
            {
                if(timerWordsCount > 0)
                {
                    timerWordsCount--;
                    StartCoroutine(UpdateNextTimerWord());
                    GameManager.instance.isTimerEnd = false;
                }
            }
        }
    }
    /// <summary>
    /// Hint button. A hint costs 25 coins unless free-hint mode is on; with fewer coins and no free
    /// hints, the shop opens. Otherwise the candidate words are shuffled and scanned for a letter
    /// at currentIndex whose tile is not yet animated: special words first while the special letter
    /// is on the panel, else all hidden words. Coin, silkworm and timer tiles can be hinted but
    /// lose their mark. The revealed count is recorded in hintwordsshown, and if no letter is found
    /// the method calls itself.
    /// </summary>
    public void showHintWord()
    {
        if (PlayerPrefs.GetString("false") != "true")
        {
            disableCurrentTut = true;
            CheckAnyTouch();
        }
        // The level 2 tutorial completes on its first hint: the flag is saved, the tutorial
        // hidden, the C, A and N connectors re-enabled, and TUTORIAL_STEP4 logged.
        if (GameManager.instance.playingCluster == "Cluster 1" && GameManager.instance.playingLevel == "1" && PlayerPrefs.GetString("TUT1_1")!="true" )
        {
            return;
        }
        else if (GameManager.instance.playingCluster == "Cluster 1" && GameManager.instance.playingLevel == "2" && PlayerPrefs.GetString("TUT1_2") != "true")
        {
            PlayerPrefs.SetString("TUT1_2", "true");
            tutanimhint.SetActive(false);
            tutbg.SetActive(false);
            tuttext.SetActive(false);
            PlayerPrefs.Save();
            lineConnector = connectingPanel.GetComponent<UILineConnector>();
            lineConnector.enableConnector("C");
            lineConnector.enableConnector("A");
            lineConnector.enableConnector("N");
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("levelNo", GameManager.instance.playingLevel);
            parameters.Add("clusterName", GameManager.instance.currentClusterDisplayName);
            parameters.Add("score", Data.Instance.m_Chips);
            parameters.Add("coinsForHint", 25);
            AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.TUTORIAL_STEP4, parameters);
        }
        Alert.SetActive(false);
        touch.SetActive(false);
        int wordLength = GameManager.instance.inputString.Length;
        if (Data.Instance.m_Chips < 25 && Google.CloudSave.Instance.Data.freeHint == false)
        {
            AudioManager.instance.playButtonSound("hint");
            GameManager.instance.addShop();
        }
        else
        {
            // With no hidden word, or with currentIndex past the last letter position, the hint
            // ends with nothing spent.
            if (wordsToFind.Keys.Count <= 0)
            {
                return;
            }
            int inputStringLength = GameManager.instance.inputString.Length;
            if (currentIndex > inputStringLength - 1)
            {
                return;
            }
            bool isWordFound = false;
            int lengthToFind = 0;
            int ind = 0;
            List<string> keys = new List<string>();
            if (specialletterwords.Count > 0 && GameManager.instance.inputLetters.Contains(specialletter))
            {
                keyCount = specialletterwords.Count;
                keys = specialletterwords.ToList();

                // Fisher-Yates shuffle: each position swaps with a random one from itself to the
                // end (Range's upper bound is exclusive), so every order is equally likely.
                for (int i = 0; i < keys.Count; i++)
                {
                    string temp = keys[i];
                    ind = UnityEngine.Random.Range(i, keys.Count);
                    keys[i] = keys[ind];
                    keys[ind] = temp;
                }
            }
            else if (wordsToFind.Keys.Count > 0)
            {
                keyCount = wordsToFind.Keys.Count;
                keys = wordsToFind.Keys.ToList();

                for (int i = 0; i < keys.Count; i++)
                {
                    string temp = keys[i];
                    ind = UnityEngine.Random.Range(i, keys.Count);
                    keys[i] = keys[ind];
                    keys[ind] = temp;
                }
            }

            // Outer loop over positions, inner loop over words: the first word with an untouched
            // letter at currentIndex gets the hint. If none has one, currentIndex moves on, and
            // the loop also stops at the last position.
            for (int i = 0; i < wordLength; i++)
            {
                for (int j = 0; j < keyCount; j++)
                {
                    string hintWord = keys[j];
                    wordObjFound = wordsToFind[hintWord];
                    lengthToFind = hintWord.Length;
                    hintwords.Add(hintWord);
                    // Words without a letter at currentIndex are skipped. A tile with an enabled
                    // Animator has already been revealed or hinted.
                    if (currentIndex < lengthToFind)
                    {
                        touch.SetActive(true);
                        GameObject letterObj = wordObjFound.transform.GetChild(currentIndex).gameObject;
                        if (letterObj.GetComponent<Animator>().enabled == false)
                        {
                            WordScript charIns = letterObj.GetComponent<WordScript>();
                            // Plain letter tile: plays Hint, shows the button animation when
                            // paying with coins, and records currentIndex + 1 revealed letters;
                            // index 2 stores 3.
                            if (charIns.coinWords.activeInHierarchy == false && charIns.silkwormwords.activeInHierarchy == false && charIns.timer.activeInHierarchy == false)
                            {
                                showhintword = true;
                                letterObj.GetComponent<Animator>().enabled = true;
                                letterObj.GetComponent<Animator>().Play("Hint");
                                if (Google.CloudSave.Instance.Data.freeHint == false)
                                {
                                    hintAnim.SetActive(true);
                                    hintAnim.GetComponent<Animator>().enabled = true;
                                    hintAnim.GetComponent<Animator>().Play("ButtonAniV1");
                                }
                                AudioManager.instance.playButtonSound("hint");
                                isWordFound = true;
                                if (hintwordsshown.ContainsKey(hintWord))
                                {
                                    hintwordsshown[hintWord] = currentIndex + 1;
                                }
                                else
                                {
                                    hintwordsshown.Add(hintWord, currentIndex + 1);
                                }
                                break;
                            }

                            else
                            {
                                // Coin tile: its coin image is hidden, so that coin is lost, and
                                // the hint is counted in HintShownCoins.
                                if (charIns.coinWords.activeInHierarchy == true)
                                {
                                    charIns.coinWords.GetComponent<CoinClaim>().coinImage.SetActive(false);
                                    shownHintOncoin = true;
                                    HintShownCoins += 1;
                                    letterObj.GetComponent<Animator>().enabled = true;
                                    letterObj.GetComponent<Animator>().Play("Hint");
                                    if (Google.CloudSave.Instance.Data.freeHint == false)
                                    {
                                        hintAnim.SetActive(true);
                                        hintAnim.GetComponent<Animator>().enabled = true;
                                        hintAnim.GetComponent<Animator>().Play("ButtonAniV1");
                                    }
                                    AudioManager.instance.playButtonSound("hint");
                                    isWordFound = true;
                                    if (hintwordsshown.ContainsKey(hintWord))
                                    {
                                        hintwordsshown[hintWord] = currentIndex + 1;
                                    }
                                    else
                                    {
                                        hintwordsshown.Add(hintWord, currentIndex + 1);
                                    }
                                    break;
                                }
                                else if (charIns.silkwormwords.activeInHierarchy == true)
                                {
                                    charIns.silkwormwords.GetComponent<SilkWormClaim>().SilkwormImage.SetActive(false);
                                    charIns.silkwormwords.SetActive(false);
                                    silkwormwordscount = silkwormwordscount - 1;
                                    Data.Instance.m_silkwormwordcount = GameManager.instance.puzzleManager.GetComponent<GameControll>().silkwormwordscount;
                                    CheckNextSilkWormWord();
                                    showhintonSilkworm = true;
                                    letterObj.GetComponent<Animator>().enabled = true;
                                    letterObj.GetComponent<Animator>().Play("Hint");
                                    if (Google.CloudSave.Instance.Data.freeHint == false)
                                    {
                                        hintAnim.SetActive(true);
                                        hintAnim.GetComponent<Animator>().enabled = true;
                                        hintAnim.GetComponent<Animator>().Play("ButtonAniV1");
                                    }
                                    AudioManager.instance.playButtonSound("hint");
                                    isWordFound = true;
                                    if (hintwordsshown.ContainsKey(hintWord))
                                    {
                                        hintwordsshown[hintWord] = currentIndex + 1;
                                    }
                                    else
                                    {
                                        hintwordsshown.Add(hintWord, currentIndex + 1);
                                    }
                                    break;
                                }
                                else if (charIns.timer.activeInHierarchy == true)
                                {
                                    charIns.timer.GetComponent<TimedWords>().TimerImg.SetActive(false);
                                    charIns.timer.SetActive(false);
                                    timerWordsCount -= 1;
                                    Data.Instance.m_timedwordcount = timerWordsCount;
                                    checkNextTimerWord();
                                    showhintonTimedWords = true;
                                    letterObj.GetComponent<Animator>().enabled = true;
                                    letterObj.GetComponent<Animator>().Play("Hint");
                                    hintAnim.SetActive(true);
                                    hintAnim.GetComponent<Animator>().enabled = true;
                                    hintAnim.GetComponent<Animator>().Play("ButtonAniV1");
                                    AudioManager.instance.playButtonSound("hint");
                                    isWordFound = true;
                                    if (hintwordsshown.ContainsKey(hintWord))
                                    {
                                        hintwordsshown[hintWord] = currentIndex + 1;
                                    }
                                    else
                                    {
                                        hintwordsshown.Add(hintWord, currentIndex + 1);
                                    }
                                    break;
                                }
                                else
                                {
                                    showhintonSilkworm = true;
                                }
                            }
                        }
                    }
                }
                if (isWordFound == false)
                {
                    currentIndex += 1;
                }
                else
                {
                    break;
                }
                if (currentIndex >= inputStringLength - 1)
                {
                    break;
                }
            }
            // When no letter was found, the method calls itself. That call tries the remaining
            // position and returns at the bounds check once currentIndex has passed the last
            // position.
            if (isWordFound == false)
            {
                showHintWord();
                return;
            }
            else
            {
                // UpdateChips is called with -25 only while the coin price is shown, that is,
                // outside free-hint mode; HINT_USED is logged with 25.
                if (hintCoin.activeInHierarchy)
                {
                    Globals.Instance.UpdateChips(-25, Data.Instance.m_Chips, 1f, coinsText);
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    parameters.Add("levelNo", GameManager.instance.playingLevel);
                    parameters.Add("clusterName", GameManager.instance.currentClusterDisplayName);
                    parameters.Add("score", Data.Instance.m_Chips);
                    parameters.Add("coinsUsedForHint", 25.ToString());
                    AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.HINT_USED, parameters);
                }
            }
        }
        // In free-hint mode, each hint uses one free hint while more than one remains. At one or
        // fewer, the button returns to the coin price and freeHint is turned off.
        if (hintTapImg.activeInHierarchy && Google.CloudSave.Instance.Data.countOfFreeHint >1)
        {
            hintCoin.SetActive(false);
            hintcointextObj.SetActive(false);
            hintTapImg.SetActive(true);
            hintTapImg.GetComponent<Animator>().Play("TapLoop");
            Google.CloudSave.Instance.Data.countOfFreeHint -= 1;
            freehintscounttext.text = Google.CloudSave.Instance.Data.countOfFreeHint.ToString();
        }
        else if (hintTapImg.activeInHierarchy && Google.CloudSave.Instance.Data.countOfFreeHint <= 1)
        {
            hintCoin.SetActive(true);
            hintcointextObj.SetActive(true);
            hintTapImg.SetActive(false);
            freehintscounttext.text = string.Empty;
            hintTapImg.GetComponent<Animator>().Play("TapEnd");
            Google.CloudSave.Instance.Data.freeHint = false;
        }
        
        // Started by name; it hides the hint animation 0.4 s later.
        StartCoroutine("disablehintanim");      

    }
    private IEnumerator disablehintanim()
    {
        yield return new WaitForSeconds(0.4f);
        touch.SetActive(false);
        hintAnim.SetActive(false);
        hintAnim.GetComponent<Animator>().enabled = false;
    }
    /// <summary>
    /// Reveals a found word one letter every 0.05 s with WordsAnimation and clears each hint
    /// border. It then removes the word from wordsToFind and the special list and switches the
    /// touch object off.
    /// </summary>
    private IEnumerator showWord(string toCheck)
    {
        int k = toCheck.Length;
        GameObject wordObjFound = wordsToFind[toCheck];
        for (int i = 0; i < k; i++)
        {
            yield return new WaitForSeconds(0.05f);

            GameObject chObj = wordObjFound.transform.GetChild(i).gameObject;
            chObj.GetComponent<Animator>().enabled = true;
            chObj.GetComponent<Animator>().Play("WordsAnimation");

            chObj.GetComponent<WordScript>().hintBorder.color = new Color(1, 1, 0, 0);

          }
        wordsToFind.Remove(toCheck);
        if (!addPuzzle)
        {
            if (wordsToFind.Keys.Count <= 0)
            {
                addPuzzle = true;
            }
        }
        if (specialletterwords.Contains(toCheck))
        {
            specialletterwords.Remove(toCheck);
        }
        touch.SetActive(false);
        yield return null;
    }
    /// <summary>
    /// Calls moveSilkwormtonextletter on every real letter of the silkworm word's container.
    /// </summary>
    private IEnumerator UpdateSilkWormWords()
    {
        int noOfLetters = silkWormWordObject.GetComponent<WordContainer>().totalLetters;
        for (int i = 0; i < noOfLetters; i++)
        {
            GameObject chObj = silkWormWordObject.transform.GetChild(i).gameObject;
            chObj.GetComponent<WordScript>().moveSilkwormtonextletter();
        }
        yield return null;
    }
    /// <summary>
    /// Starts UpdateNextSilkWormWord, which waits 1 s before choosing.
    /// </summary>
    public void CheckNextSilkWormWord()
    {

        StartCoroutine(UpdateNextSilkWormWord());
    }
    public void checkNextTimerWord()
    {
        StartCoroutine(UpdateNextTimerWord());
    }
    /// <summary>
    /// After 1 s, picks a new silkworm word. If it is still hidden on the board, its container
    /// becomes the silkworm container, with the silkworm on the first letter and a reward count
    /// equal to its letter count.
    /// </summary>
    public IEnumerator UpdateNextSilkWormWord()
    {
        yield return new WaitForSeconds(1);
        GetNextSilkWormWord();
        if (!string.IsNullOrEmpty(silkwormword))
        {
            if (wordsToFind.ContainsKey(silkwormword))
            {
                silkWormWordObject = wordsToFind[silkwormword];
                WordContainer wordContainerAvgPos2 = silkWormWordObject.GetComponent<WordContainer>();
                int cwTotLen2 = wordContainerAvgPos2.totalLetters;
                wordContainerAvgPos2.silkwormtoreward = cwTotLen2;
                for (int a = 0; a < cwTotLen2; a++)
                {
                    char currentChar = ' ';
                    GameObject cwCh1 = silkWormWordObject.transform.GetChild(a).gameObject;

                    WordScript ws1 = cwCh1.GetComponent<WordScript>();

                    if (a == 0)
                    {
                        currentChar = silkwormword[a];
                        ws1.addsilkwormWords();
                    }
                }
            }
        }
    }

    /// <summary>
    /// After 1 s, picks the next timed word and, if it is still hidden, puts the timer on its first
    /// letter.
    /// </summary>
    public IEnumerator UpdateNextTimerWord()
    {
        yield return new WaitForSeconds(1);
        getTimedWords();
        if (!string.IsNullOrEmpty(timedWord))
        {
            if (wordsToFind.ContainsKey(timedWord))
            {
                timedWordObject = wordsToFind[timedWord];
                WordContainer wordContainerAvgPos = timedWordObject.GetComponent<WordContainer>();
                int cwTotLen = wordContainerAvgPos.totalLetters;
                for (int a = 0; a < cwTotLen; a++)
                {
                    char currentChar = ' ';
                    GameObject cwCh1 = timedWordObject.transform.GetChild(a).gameObject;
                    WordScript ws1 = cwCh1.GetComponent<WordScript>();
                    if (a == 0)
                    {
                        currentChar = timedWord[a];
                        ws1.addTimertoWords();
                    }
                }
            }
        }
    }
    /// <summary>
    /// After 1 s, refreshes timedletter from the level value.
    /// </summary>
    public IEnumerator UpdateNextTimedLetter()
    {
        yield return new WaitForSeconds(1);
        getTimedletters();
        if (!string.IsNullOrEmpty(timedletter))
        {
            if (puzzlstr.Contains(timedletter))
            {
            }
        }
    }

    /// <summary>
    /// Starts a one-time tutorial on fixed levels, each keyed by a PlayerPrefs flag that reads
    /// "true" once finished. The levels are cluster 1 levels 1 to 3 (tracing, hints, coin words),
    /// cluster 3 level 5 (timed words) and cluster 4 levels 3 and 8 (silkworm, timed letter).
    /// Coroutines are started by name, so CheckTUT and CheckAnyTouch can stop them by name.
    /// </summary>
    public void ShowTutorial()
    {
        var tutPos = tutbg.GetComponent<RectTransform>().anchoredPosition;
        string[] splitWords = GameManager.instance.playingCluster.Split(' ');
        int clusterNumber = int.Parse(splitWords[1]);
        if (clusterNumber == 1 && GameManager.instance.playingLevel == "1")
        {
            if (PlayerPrefs.GetString("TUT1_1") != "true" )
            {
                FireEventForTutorialStart();
                // Level 1 guide: G and N are turned off on the line connector, step 1 is set, and
                // a DrawLine demo is placed under the panel's second tile before ShowTutStep1
                // animates the hand.
                lineConnector = connectingPanel.GetComponent<UILineConnector>();
                lineConnector.disableConnector("G");
                lineConnector.disableConnector("N");
                GameManager.instance.currentTutStep = 1;
                handImg.SetActive(true);
                GameManager.instance.isTutorialActive = true;

                handImg.transform.position = allWordPos[0];
                tutbg.SetActive(true);
                tuttext.SetActive(true);
                tuttext.GetComponent<TextMeshProUGUI>().SetText("Let's get started on the fine art of patching words. Trace the letters to form In.");
                GameObject drawLinePrefab = Resources.Load("DrawLine") as GameObject;
                GameObject drawLineObj = Instantiate(drawLinePrefab);
                drawLineObj.transform.SetParent(connectingPanel.transform.GetChild(1).transform, false);

                ShowTutStep1();
            }
        }
        else if (clusterNumber == 1 && GameManager.instance.playingLevel == "2")
        {
            if (PlayerPrefs.GetString("TUT1_2") != "true")
            {
                // Level 2 guide points at the hint button. C, A and N are turned off until
                // showHintWord turns them back on.
                lineConnector = connectingPanel.GetComponent<UILineConnector>();
                lineConnector.disableConnector("C");
                lineConnector.disableConnector("A");
                lineConnector.disableConnector("N");
                handImg.SetActive(false);
                tutanimhint.SetActive(true);
                tutanimhint.GetComponent<Animator>().Play("tutanim");
                GameManager.instance.isTutorialActive = true;
                // The tutorial backdrop is lowered 45 units for these steps, and 95 for the
                // cluster 4 level 8 text.
                tutbg.GetComponent<RectTransform>().anchoredPosition = new Vector2(tutPos.x, tutPos.y - 45);
                tuttext.GetComponent<TextMeshProUGUI>().SetText("At any time, tap on the Hint button to get clues.");
                tuttext.SetActive(true);
                tutbg.SetActive(true);
            }
        }
        else if (clusterNumber == 1 && GameManager.instance.playingLevel == "3")
        {
             if (PlayerPrefs.GetString("TUT1_3") != "true")
            {
                handImg.SetActive(true);
                GameManager.instance.isTutorialActive = true;
                tutbg.GetComponent<RectTransform>().anchoredPosition = new Vector2(tutPos.x, tutPos.y - 45);
                tuttext.GetComponent<TextMeshProUGUI>().SetText("You will earn extra coins by patching these words.");
                tuttext.SetActive(true);
                tutbg.SetActive(true);
                StartCoroutine("ShowTut2_1");
            }
        }
        else if (clusterNumber == 3 && GameManager.instance.playingLevel == "5")
        {
            if (PlayerPrefs.GetString("TUT3_5") != "true")
            {
                handImg.SetActive(true);
                GameManager.instance.isTutorialActive = true;
                tutbg.SetActive(true);
                tuttext.SetActive(true);
                tutbg.GetComponent<RectTransform>().anchoredPosition = new Vector2(tutPos.x, tutPos.y - 45);
                tuttext.GetComponent<TextMeshProUGUI>().SetText("These words stay on the board for limited time. Solve them quickly to get rewards.");
                StartCoroutine("ShowTut3_1");
            }
        }
        else if (clusterNumber == 4 && GameManager.instance.playingLevel == "3")
        {
            if (PlayerPrefs.GetString("TUT4_3") != "true")
            {
                handImg.SetActive(true);
                GameManager.instance.isTutorialActive = true;
                tutbg.SetActive(true);
                tuttext.SetActive(true);
                tutbg.GetComponent<RectTransform>().anchoredPosition = new Vector2(tutPos.x, tutPos.y - 45);
                tuttext.GetComponent<TextMeshProUGUI>().SetText("The silkworm moves from letter to letter and eventually, off the board.");
                StartCoroutine("ShowTut4_1");
            }
        }
        else if (clusterNumber == 4 && GameManager.instance.playingLevel == "8")
        {
            if (PlayerPrefs.GetString("TUT4_8") != "true")
            {
                GameManager.instance.isTutorialActive = true;
                tutbg.SetActive(true);
                tuttext.SetActive(true);
                tutbg.GetComponent<RectTransform>().anchoredPosition = new Vector2(tutPos.x, tutPos.y - 95);
                tuttext.GetComponent<TextMeshProUGUI>().SetText("These letters disappear after a while. Quickly form all words which need this letter to claim rewards.");
                // Finds the panel position of the timed letter for the hint animation; with no
                // match it stays at the origin.
                timedLetterpos = new Vector3();
                for (int a = 0; a < puzzlstr.Count; a++)
                {
                    if (timedletter == puzzlstr[a])
                    {
                        timedLetterpos = allWordPos[a];
                    }
                }

                StartCoroutine("ShowTut5_1");
            }
        }
    }
    /// <summary>
    /// Each FireEventForTutorial method logs one tutorial analytics event with the level number,
    /// cluster name and coin count.
    /// </summary>
    public void FireEventForTutorialStart()
    {
        Debug.Log("inside analytics of tutoriaStart/////////");
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("levelNo", GameManager.instance.playingLevel);
        parameters.Add("clusterName", GameManager.instance.currentClusterDisplayName);
        parameters.Add("score", Data.Instance.m_Chips);
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.TUTORIAL_START, parameters);
    }
    public void FireEventForTutorialEnd()
    {
        Debug.Log("inside analytics of FireEventForTutorialEnd/////////");
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("levelNo", GameManager.instance.playingLevel);
        parameters.Add("clusterName", GameManager.instance.currentClusterDisplayName);
        parameters.Add("score", Data.Instance.m_Chips);
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.TUTORIAL_COMPLETE, parameters);
    }
    public void FireEventForTutorial_1()
    {
        Debug.Log("inside analytics of FireEventForTutorial_1/////////");
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("levelNo", GameManager.instance.playingLevel);
        parameters.Add("clusterName", GameManager.instance.currentClusterDisplayName);
        parameters.Add("score", Data.Instance.m_Chips);
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.TUTORIAL_STEP1, parameters);
    }
    public void FireEventForTutorial_2()
    {
        Debug.Log("inside analytics of FireEventForTutorial_2/////////");
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("levelNo", GameManager.instance.playingLevel);
        parameters.Add("clusterName", GameManager.instance.currentClusterDisplayName);
        parameters.Add("score", Data.Instance.m_Chips);
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.TUTORIAL_STEP2, parameters);
    }
    public void FireEventForTutorial_3()
    { 
        Debug.Log("inside analytics of FireEventForTutorial_3/////////");
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("levelNo", GameManager.instance.playingLevel);
        parameters.Add("clusterName", GameManager.instance.currentClusterDisplayName);
        parameters.Add("score", Data.Instance.m_Chips);
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.TUTORIAL_STEP3, parameters); 
    }
    public void FireEventForTutorial_5()
    {
        Debug.Log("inside analytics of FireEventForTutorial_5/////////");
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("levelNo", GameManager.instance.playingLevel);
        parameters.Add("clusterName", GameManager.instance.currentClusterDisplayName);
        parameters.Add("score", Data.Instance.m_Chips);
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.TUTORIAL_STEP5, parameters);
    }
    public void FireEventForTutorial_6()
    {
        Debug.Log("inside analytics of FireEventForTutorial_6/////////");
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("levelNo", GameManager.instance.playingLevel);
        parameters.Add("clusterName", GameManager.instance.currentClusterDisplayName);
        parameters.Add("score", Data.Instance.m_Chips);
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.TUTORIAL_STEP6, parameters);        
    }
    public void FireEventForTutorial_7()
    {
        Debug.Log("inside analytics of FireEventForTutorial_7/////////");
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("levelNo", GameManager.instance.playingLevel);
        parameters.Add("clusterName", GameManager.instance.currentClusterDisplayName);
        parameters.Add("score", Data.Instance.m_Chips);
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.TUTORIAL_STEP7, parameters);
    }
    public void FireEventForTutorial_8()
    {
        Debug.Log("inside analytics of FireEventForTutorial_8/////////");
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("levelNo", GameManager.instance.playingLevel);
        parameters.Add("clusterName", GameManager.instance.currentClusterDisplayName);
        parameters.Add("score", Data.Instance.m_Chips);
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.TUTORIAL_STEP8, parameters);
    }
    void ShowTutStep1()
    {
        handImg.transform.position = allWordPos[0];
        lineConnector.enableConnector("I");
        iTween.MoveFrom(handImg.gameObject, allWordPos[1], 3.0f);
        if (collectedWords.Count > 0)
        {
            string word1 = collectedWords[0];
            if (word1 != "IN")
            {
                StartCoroutine("moveback");

            }
            else
            {
                handImg.SetActive(false);
                tuttext.SetActive(false);
                // The demo line is the last child of the panel's second tile, where ShowTutorial
                // parented it.
                GameObject childWord = connectingPanel.transform.GetChild(1).GetChild(connectingPanel.transform.GetChild(1).childCount-1).gameObject;
                childWord.SetActive(false);
                lineConnector = connectingPanel.GetComponent<UILineConnector>();
                lineConnector.enableConnector("G");
                lineConnector.disableConnector("I");
                lineConnector.disableConnector("N");
                StartCoroutine("ShowTutStep2");
                FireEventForTutorial_1();
            }
        }
        else
        {
            StartCoroutine("moveback");

        }
    }
    /// <summary>
    /// Shows the step 1 demo line one segment every 0.2 s, holds it for 1.2 s, then hides the
    /// segments.
    /// </summary>
    IEnumerator DrawLine()
    {
        GameObject LastObj = connectingPanel.transform.GetChild(1).GetChild(connectingPanel.transform.GetChild(1).childCount-1).gameObject;
        LastObj.SetActive(true);

        for (int i = 0; i < LastObj.transform.childCount; i++)
        {
            LastObj.transform.GetChild(i).gameObject.SetActive(true);
            yield return new WaitForSeconds(0.2F);
        }
        yield return new WaitForSeconds(1.2F);
        for (int i = 0; i < LastObj.transform.childCount; i++)
        {
            LastObj.transform.GetChild(i).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Hides the step 1 demo line and all its segments.
    /// </summary>
    void SetInactiveLine1()
    {
        GameObject LastObj = connectingPanel.transform.GetChild(1).GetChild(connectingPanel.transform.GetChild(1).childCount - 1).gameObject;
        LastObj.SetActive(false);
        for (int i = 0; i < LastObj.transform.childCount; i++)
        {
            LastObj.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// After 0.1 s, places a DrawLine1 demo under the panel's third tile, shows the step 2 text and
    /// starts ShowTutStep3 0.2 s later.
    /// </summary>
    IEnumerator ShowTutStep2()
    {
        yield return new WaitForSeconds(0.1f);
        tuttext.SetActive(true);
        tutbg.SetActive(true);
        GameObject drawLinePrefab = Resources.Load("DrawLine1") as GameObject;
        GameObject drawLineObj = Instantiate(drawLinePrefab);
        drawLineObj.transform.SetParent(connectingPanel.transform.GetChild(2).transform, false);
        tuttext.GetComponent<TextMeshProUGUI>().SetText("Well done! Let's form a bigger word now.");
      
        yield return new WaitForSeconds(0.2f);
        StartCoroutine("ShowTutStep3");
    }
    /// <summary>
    /// Loops the step 2 demo: the hand moves from the third letter to the second and then to the
    /// first, while both demo lines draw segment by segment. If "GIN" is the second collected word,
    /// the tutorial is saved as done; otherwise the loop restarts after 2.5 s.
    /// </summary>
    IEnumerator ShowTutStep3()
    {
        GameObject LastObj = connectingPanel.transform.GetChild(2).GetChild(connectingPanel.transform.GetChild(2).childCount - 1).gameObject;
        GameObject LastObj1 = connectingPanel.transform.GetChild(1).GetChild(connectingPanel.transform.GetChild(1).childCount - 1).gameObject;

        handImg.SetActive(true);
        tutbg.SetActive(true);
        tuttext.SetActive(true);
        GameManager.instance.currentTutStep = 2;
        GameManager.instance.isTutorialActive = true;
        handImg.transform.position = allWordPos[2];
        iTween.MoveTo(handImg.gameObject, allWordPos[1], 2.0f);
        LastObj.SetActive(true);
        LastObj1.SetActive(true);
        for (int i = 0; i < LastObj.transform.childCount; i++)
        {
            LastObj.transform.GetChild(i).gameObject.SetActive(true);
            yield return new WaitForSeconds(0.2F);
        }
        yield return new WaitForSeconds(1.2F);
        iTween.MoveTo(handImg.gameObject, allWordPos[0], 2.0f);
        for (int i = 0; i < LastObj1.transform.childCount; i++)
        {
            LastObj1.transform.GetChild(i).gameObject.SetActive(true);
            yield return new WaitForSeconds(0.2F);
        }
        yield return new WaitForSeconds(2.5f);
        SetInActive();
        if (collectedWords.Count > 1)
        {
            string word = collectedWords[1];
            if (word != "GIN")
            {
                StartCoroutine("ShowTutStep3");
            }
            else
            {
                FireEventForTutorial_2();
                SetInActive();
                handImg.SetActive(false);
                PlayerPrefs.SetString("TUT1_1","true");
                tutbg.SetActive(true);
                tuttext.GetComponent<TextMeshProUGUI>().SetText("Fantastic! Keep solving levels and patch through all types of fabric.");
                FireEventForTutorial_3();
                yield return new WaitForSeconds(0.2f);
                handImg.SetActive(false);
                tutbg.SetActive(true);
            }
        }
        else
        {
            StartCoroutine("ShowTutStep3");
        }
    }
    /// <summary>
    /// Draws both demo lines segment by segment, then hides them after 1.2 s.
    /// </summary>
    IEnumerator DrawLine2()
    {
        GameObject LastObj = connectingPanel.transform.GetChild(2).GetChild(connectingPanel.transform.GetChild(2).childCount-1).gameObject;
        GameObject LastObj1 = connectingPanel.transform.GetChild(1).GetChild(connectingPanel.transform.GetChild(1).childCount-1).gameObject;
       
        LastObj.SetActive(true);
        LastObj1.SetActive(true);
        for (int i = 0; i < LastObj.transform.childCount; i++)
        {
            LastObj.transform.GetChild(i).gameObject.SetActive(true);
            
            yield return new WaitForSeconds(0.2F);
        }
        for (int i = 0; i < LastObj1.transform.childCount; i++)
        {
            LastObj1.transform.GetChild(i).gameObject.SetActive(true);
            yield return new WaitForSeconds(0.2F);
        }
        yield return new WaitForSeconds(1.2F);
        SetInActive();
    }
    /// <summary>
    /// Hides both demo lines and all their segments.
    /// </summary>
    void SetInActive()
    {
        GameObject LastObj = connectingPanel.transform.GetChild(2).GetChild(connectingPanel.transform.GetChild(2).childCount-1).gameObject;
        LastObj.SetActive(false);
        GameObject LastObj1 = connectingPanel.transform.GetChild(1).GetChild(connectingPanel.transform.GetChild(1).childCount-1).gameObject;
        LastObj1.SetActive(false);
        for (int i = 0; i < LastObj.transform.childCount; i++)
        {
            LastObj.transform.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < LastObj1.transform.childCount; i++)
        {
            LastObj1.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Replays the step 1 demo and returns to ShowTutStep1 after 3.2 s. It is started by name so
    /// CheckWordForTut can stop it.
    /// </summary>
    IEnumerator moveback()
    {
        StartCoroutine("DrawLine");
        yield return new WaitForSeconds(3.2F);
        ShowTutStep1();
        yield return new WaitForSeconds(3.2F);
    }
    /// <summary>
    /// Coin tutorial: the hand moves 0.4 units below the first three letters of the first coin word
    /// and repeats about every 3.3 s until any word is found. It needs a coin word with at least
    /// three tiles.
    /// </summary>
    IEnumerator ShowTut2_1()
    {
        handImg.transform.position = coinWordsList[0].transform.GetChild(0).transform.position - new Vector3(0, 0.4f, 0);
        iTween.MoveTo(handImg.gameObject, coinWordsList[0].transform.GetChild(1).transform.position - new Vector3(0, 0.4f, 0), 2.0f);
        yield return new WaitForSeconds(0.1f);
        iTween.MoveTo(handImg.gameObject, coinWordsList[0].transform.GetChild(2).transform.position - new Vector3(0, 0.4f, 0), 2.0f);
        yield return new WaitForSeconds(3.2F);
        if (collectedWords.Count > 0)
        {
            Debug.Log("Inside ShowTut2_1//////// ");
            PlayerPrefs.SetString("TUT1_3", "true");
            tutbg.SetActive(false);
            tuttext.SetActive(false);
            handImg.SetActive(false);
        }
        else
        {
            StartCoroutine("ShowTut2_1");
        }
    }
    /// <summary>
    /// Timed-word tutorial. With no timed word it is marked done at once. Otherwise the hand moves
    /// along up to four letters of the timed word and the first timer's remaining time is read;
    /// this repeats every 1.2 s until a word is found or that time reaches 0.
    /// </summary>
    IEnumerator ShowTut3_1()
    {
        timedWordTime = 0;
        if (timedWordObject == null)
        {
            StopCoroutine("ShowTut3_1");
            tutbg.SetActive(false);
            tuttext.SetActive(false);
            handImg.SetActive(false);
            PlayerPrefs.SetString("TUT3_5", "true");
            yield break;
        }
        handImg.transform.position = timedWordObject.transform.GetChild(0).transform.position - new Vector3(0, 0.4f, 0);
        if (timedWordObject.GetComponent<WordContainer>() != null)
        {
            if (timedWordObject != null && timedWordObject.GetComponent<WordContainer>().totalLetters== 2)
            {
                iTween.MoveTo(handImg.gameObject, timedWordObject.transform.GetChild(1).transform.position - new Vector3(0, 0.4f, 0), 1.0f);
            }
            else
            {
                iTween.MoveTo(handImg.gameObject, timedWordObject.transform.GetChild(1).transform.position - new Vector3(0, 0.4f, 0), 2.0f);
            }

        }
        if (timedWordObject.GetComponent<WordContainer>() != null)
        {
            if (timedWordObject != null && timedWordObject.GetComponent<WordContainer>().totalLetters > 2)
            {
                iTween.MoveTo(handImg.gameObject, timedWordObject.transform.GetChild(2).transform.position - new Vector3(0, 0.4f, 0), 2.0f);
            }
            if (timedWordObject.GetComponent<WordContainer>().totalLetters > 3)
            {
                iTween.MoveTo(handImg.gameObject, timedWordObject.transform.GetChild(3).transform.position - new Vector3(0, 0.4f, 0), 2.0f);
            }
            if (timedWordObject != null)
            {
                TimedWords[] timerPart = timedWordObject.GetComponentsInChildren<TimedWords>();
                if (timerPart.Length > 0)
                {
                    timedWordTime = timerPart[0].timeleft;
                }
            }
        }
        yield return new WaitForSeconds(1.2F);
        if (collectedWords.Count > 0)
        {
            PlayerPrefs.SetString("TUT3_5", "true");
            handImg.SetActive(false);
            tutbg.SetActive(false);
            tuttext.SetActive(false);
        }
        else if (timedWordTime <= 0)
        {
            PlayerPrefs.SetString("TUT3_5", "true");
            tutbg.SetActive(false);
            tuttext.SetActive(false);
            handImg.SetActive(false);
        }
        else
        {
            StartCoroutine("ShowTut3_1");
        }
    }
    /// <summary>
    /// Silkworm tutorial step 2: new text and a hand sweep over up to four letters of the silkworm
    /// word. It repeats every 1.2 s until a word is found, a trace has points, or preview tiles
    /// exist.
    /// </summary>
    IEnumerator ShowTut4_2()
    {
        tappedonce = true;
        tuttext.GetComponent<TextMeshProUGUI>().SetText("Form a word with the silkworm in it to claim extra rewards.");
        handImg.transform.position = silkWormWordObject.transform.GetChild(0).transform.position - new Vector3(0, 0.4f, 0);
        iTween.MoveTo(handImg.gameObject, silkWormWordObject.transform.GetChild(1).transform.position - new Vector3(0, 0.4f, 0), 1.0f);
        if (silkWormWordObject.GetComponent<WordContainer>().totalLetters >2)
        {
            iTween.MoveTo(handImg.gameObject, silkWormWordObject.transform.GetChild(2).transform.position - new Vector3(0, 0.4f, 0), 1.0f);
        }
        if (silkWormWordObject.GetComponent<WordContainer>().totalLetters >3)
        {
            iTween.MoveTo(handImg.gameObject, silkWormWordObject.transform.GetChild(3).transform.position - new Vector3(0, 0.4f, 0), 1.0f);
        }
        yield return new WaitForSeconds(1.2F);
        if (collectedWords.Count > 0 || pointsList.Count >0 || selectedWordContainer.transform.childCount > 0)
        {


            PlayerPrefs.SetString("TUT4_3", "true");
            tutbg.SetActive(false);
            tuttext.SetActive(false);
            handImg.SetActive(false);
        }
        else
        {
            StartCoroutine("ShowTut4_2");
        }
    }
    /// <summary>
    /// Silkworm tutorial step 1: holds the hand on the silkworm word's first letter for 5.2 s, then
    /// starts step 2. With no silkworm word, nothing happens.
    /// </summary>
    IEnumerator ShowTut4_1()
    {
        if (silkWormWordObject != null)
        {
            handImg.transform.position = silkWormWordObject.transform.GetChild(0).transform.position - new Vector3(0, 0.4f, 0);
            yield return new WaitForSeconds(5.2F);
            StartCoroutine("ShowTut4_2");
        }
    }

    /// <summary>
    /// Timed-letter tutorial: places the hint animation near the timed letter and checks every 0.5
    /// s until a trace starts, the letter's time runs out or the flag is set. It then logs the step
    /// and end events and hides the tutorial.
    /// </summary>
    IEnumerator ShowTut5_1()
    {
        tutanimhint.SetActive(true);
        tutanimhint.transform.position = timedLetterpos - new Vector3(-0.5f, 1f, 0);
        yield return new WaitForSeconds(0.5F);
        if (pointsList.Count > 0 || GameManager.instance.timedletter_sec<= 0 || PlayerPrefs.GetString("TUT4_8") =="true")
        {
            PlayerPrefs.SetString("TUT4_8", "true");
            FireEventForTutorial_8();
            tutbg.SetActive(false);
            tuttext.SetActive(false);
            tutanimhint.SetActive(false);
            FireEventForTutorialEnd();
        }
        else
        {
            StartCoroutine("ShowTut5_1");
        }
    }
    /// <summary>
    /// Ends whichever of the cluster 4 level 3, cluster 1 level 3, cluster 3 level 5 or cluster 4
    /// level 8 tutorials is active and unfinished. The silkworm tutorial closes once tappedonce is
    /// set; otherwise the call stops step 1 and starts step 2. The level 8 tutorial closes only
    /// once a trace has started.
    /// </summary>
    public void CheckTUT()
    {
        if (PlayerPrefs.GetString("TUT4_3") != "true" && GameManager.instance.playingCluster == "Cluster 4" && GameManager.instance.playingLevel == "3"  )
        {
            StopCoroutine("ShowTut4_1");
            if (tappedonce)
            {
                FireEventForTutorial_7();
                tutbg.SetActive(false);
                tuttext.SetActive(false);
                handImg.SetActive(false);
            }
            else
            {
                StartCoroutine("ShowTut4_2");
            }
            tappedonce = true;
        }
        else if (PlayerPrefs.GetString("TUT1_3") != "true" && GameManager.instance.playingCluster == "Cluster 1" && GameManager.instance.playingLevel == "3" )
        {
            tutbg.SetActive(false);
            tuttext.SetActive(false);
            handImg.SetActive(false);
            FireEventForTutorial_5();
            StopCoroutine("ShowTut2_1");
            PlayerPrefs.SetString("TUT1_3", "true");
        }
        else if(PlayerPrefs.GetString("TUT3_5") != "true" &&   GameManager.instance.playingCluster == "Cluster 3" && GameManager.instance.playingLevel == "5")
        {
            tutbg.SetActive(false);
            tuttext.SetActive(false);
            handImg.SetActive(false);
            StopCoroutine("ShowTut3_1");
            FireEventForTutorial_6();
            PlayerPrefs.SetString("TUT3_5", "true");
        }
        else if(PlayerPrefs.GetString("TUT4_8") != "true" &&   GameManager.instance.playingCluster == "Cluster 4" && GameManager.instance.playingLevel == "8")
        {
            if (selectedWordContainer.transform.childCount > 0 || GameManager.instance.pointsList.Count > 0)
            {
                tutbg.SetActive(false);
                tuttext.SetActive(false);
                handImg.SetActive(false);
                PlayerPrefs.SetString("TUT4_8", "true");
                PlayerPrefs.SetString("false", "true");
            }
        }
    }
    public void CheckWordForTut(String wordString)
    {
        if (PlayerPrefs.GetString("TUT1_1") != "true" && GameManager.instance.playingCluster == "Cluster 1" && GameManager.instance.playingLevel == "1" && lineConnector!= null)
        {
            if (GameManager.instance.currentTutStep == 1)
            {
                if (wordString == "IN")
                {
                    lineConnector.disableConnector("N");
                    lineConnector.disableConnector("I");
                    SetInactiveLine1();
                    tutbg.SetActive(false);
                    tuttext.SetActive(false);
                    handImg.SetActive(false);
                }
                else
                {
                    StopCoroutine("moveback");
                    lineConnector.disableConnector("N");
                    lineConnector.enableConnector("I");
                    ShowTutStep1();
                }
            }
            else if (GameManager.instance.currentTutStep == 2)
            {
                if (wordString == "GIN")
                {
                    handImg.SetActive(false);
                    tuttext.SetActive(true);
                    SetInActive();
                    PlayerPrefs.SetString("TUT1_1", "true");
                    tuttext.GetComponent<TextMeshProUGUI>().SetText("Fantastic! Keep solving levels and patch through all types of fabric.");
                }
                else
                {
                    lineConnector.disableConnector("N");
                    lineConnector.disableConnector("I");
                }
            }
        }
    }

    /// <summary>
    /// Dismisses the cluster 3 level 5, cluster 4 level 3 or cluster 4 level 8 tutorial when
    /// disableCurrentTut is set and saves its flag; the latter two also set the "false" key. The
    /// flag is then cleared and the touch object switched off in every case.
    /// </summary>
    public void CheckAnyTouch()
    {
        if(PlayerPrefs.GetString("TUT3_5") != "true" && GameManager.instance.playingCluster == "Cluster 3" && GameManager.instance.playingLevel =="5")
        {
            if (disableCurrentTut)
            {
                tutbg.SetActive(false);
                tuttext.SetActive(false);
                handImg.SetActive(false);
                StopCoroutine("ShowTut3_1");
                PlayerPrefs.SetString("TUT3_5","true");
            }
        }
        else if (PlayerPrefs.GetString("TUT4_3") != "true" && GameManager.instance.playingCluster == "Cluster 4" && GameManager.instance.playingLevel == "3")
        {
            if (disableCurrentTut)
            {
                tutbg.SetActive(false);
                tuttext.SetActive(false);
                handImg.SetActive(false);
                PlayerPrefs.SetString("TUT4_3","true");
                PlayerPrefs.SetString("false","true");
            }
        }
        else if (PlayerPrefs.GetString("TUT4_8") != "true" && GameManager.instance.playingCluster == "Cluster 4" && GameManager.instance.playingLevel == "8")
        {
            if (disableCurrentTut)
            {
                tutbg.SetActive(false);
                tuttext.SetActive(false);
                handImg.SetActive(false);
                PlayerPrefs.SetString("TUT4_8","true");
                PlayerPrefs.SetString("false","true");
            }
        }
        disableCurrentTut = false;
        touch.SetActive(false);

    }
}
