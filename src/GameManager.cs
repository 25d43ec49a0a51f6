/*
 * The game's start and its shared state, kept across scenes. On start it checks the connection,
 * loads the puzzles into GamePuzzles, starts analytics and initialises the Play Games SDK, whose
 * sign-in calls back startGame to put the main board on screen. It holds the level that is being
 * played (filled by Level and GameControll from the puzzle row), the screen the player is on, and
 * the helpers that put each screen up from ResourceDatabase's prefabs under MainPanel. It also
 * ends a trace: when the finger lifts, the word is handed to GameControll.checkForWord.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public enum Screens
    {
        MainMenu,
        Map,
        GamePlay,
        Settings,
        Shop,
        Contact,
        ExtraWordClaim,
        FacebookLogin,
        InvitePopUp,
        Pause,
        RateUs
    }

    public static GameManager instance;
    public static bool isPurchasingInShop;

    #region Screens
    public Screens CurrentActivescreen = Screens.MainMenu;
    public Screens PreviousActivescreen = Screens.MainMenu;
    public Screens SecondBackScreen = Screens.MainMenu;
    // Scene objects set in the Inspector.
    public GameObject MainPanel;
    public GameObject RewardsPanel;
    public GameObject loadingPanel;
    public GameObject noInternetAlertObject;
    public GameObject touchesBg;
    public GameObject rateUsPanel;
    // Screens put up at run time.
    public GameObject currentLevel;
    public GameObject mapObject;
    public GameObject mapObjectins;
    public GameObject puzzleManager;
    public GameObject LevelComplete;
    public GameObject object_clusterComplete;
    public GameObject toDestroy;
    public GameObject LoadingBg;
    public GameObject popuppanelinst;
    public GameObject currentSelectedObject;
    #endregion

    #region Level being played
    public Dictionary<string, List<Dictionary<string, object>>> GamePuzzles = new Dictionary<string, List<Dictionary<string, object>>>();
    public Dictionary<string, string> ClusterNames = new Dictionary<string, string>();
    public int totalLvels;
    public string packName = string.Empty;
    public string playingCluster = string.Empty;
    public string playingLevel = string.Empty;
    public string playingLevelID = string.Empty;
    public string currentClusterDisplayName = string.Empty;
    public string allWords = string.Empty;
    public string extraWords = string.Empty;
    public string coinWords = string.Empty;
    public string inputString = string.Empty;
    public List<string> inputLetters = new List<string>();
    public List<string> allCharacters = new List<string>();
    public string commonLetter = string.Empty;
    public string doubleLetter = string.Empty;
    public string specialletter = string.Empty;
    public string specialwords = string.Empty;
    public string timedletters = string.Empty;
    public float timedletter_sec;
    public int silkwormwords;
    public int timedWords;
    public int themeLevelNumber;
    public bool isThemelevel;
    public List<Vector3> pointsList = new List<Vector3>();
    public int currentTutStep;
    public int currentVideoAdsWatched = 5;
    public DateTime starttime;
    #endregion

    #region Flags
    public bool isinternetAvailable;
    public bool isGameStart;
    public bool isLoading;
    public bool oldLevel;
    public bool scrollComplete = true;
    public bool returnToMainBoardFromMap;
    public bool CallTodestroy;
    public bool disableTouchesMap;
    public bool FrndsListOnMap;
    public bool isGamePaused;
    public bool isPauseMenuActive;
    public bool isInvitePopUpShow;
    public bool isspeciallevelplaying;
    public bool isTimerEnd;
    public bool isTutorialActive;
    public bool isVideoAdRewarded;
    public bool launchedRateUSFromSettings;
    public bool newFriendAdded;
    public bool onShareButtonClicked;
    public bool OnWatchButtonClicked;
    public bool PurchaseSuccess;
    public bool setTimeToTimedLetter;
    public bool showLevelPanelUp;
    public bool startLevelClicked;
    public bool animationStarted;
    public bool clusterCompleted;
    public bool controlBackTouch;
    public bool isAlertOff;
    public bool isClaimClicked;
    public bool islevelUp;
    public bool isPlaying;
    public bool ispopupOn;
    public bool isquitpopupActive;
    public bool issettingson;
    public bool isSpecialLevel;
    public bool isTouchMoved;
    public bool LevelNumberChanged;
    public bool setHint;
    public bool touchBegan;
    #endregion

    void Awake()
    {
        if (instance != null && instance != this)
        {
            // The scene was loaded again (the cheat's reload, or the "Game" scene): the manager
            // kept from before takes this scene's panels and this copy goes.
            instance.TakeOverScene(this);
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Works on a newly loaded scene's panels: a scene that brings its own board plays the letters
    /// last gathered by getAllCahracters; any other shows the main board from the saved record.
    /// </summary>
    void TakeOverScene(GameManager scene)
    {
        MainPanel = scene.MainPanel;
        RewardsPanel = scene.RewardsPanel;
        loadingPanel = scene.loadingPanel;
        noInternetAlertObject = scene.noInternetAlertObject;
        touchesBg = scene.touchesBg;
        rateUsPanel = scene.rateUsPanel;
        puzzleManager = null;
        mapObjectins = null;
        mapObject = null;
        if (MainPanel.GetComponentInChildren<GameControll>() != null)
        {
            PlayTypedLetters();
            return;
        }
        isGameStart = false;
        startGame();
    }

    /// <summary>
    /// The level of a board built from typed letters: one tile a letter, the words found for them,
    /// no modifiers; it counts as level 1 of the unlocked cluster.
    /// </summary>
    void PlayTypedLetters()
    {
        packName = playingCluster = Data.Instance.m_CurrentCluster;
        playingLevel = "1";
        playingLevelID = string.Empty;
        inputLetters = new List<string>(allCharacters);
        commonLetter = coinWords = extraWords = timedletters = specialletter = specialwords = string.Empty;
        silkwormwords = timedWords = 0;
        timedletter_sec = 0;
        CurrentActivescreen = Screens.GamePlay;
        loadingPanel.SetActive(false);
    }

    void Start()
    {
        isinternetAvailable = Utility.IsInternetAvailable();
        LoadPuzzles();
        AnalyticsManager.StartAnalyticsManager();
        AnalyticsManager.Init();
        if (loadingPanel != null)
        {
            loadingPanel.SetActive(true);
        }
        Google.CloudSave.Instance.InitializeSDKs();
    }

    void Update()
    {
        // The end of a trace: the finger that touched a tile has lifted.
        if (touchBegan && !Input.GetMouseButton(0))
        {
            touchBegan = false;
            if (puzzleManager != null)
            {
                GameControll controller = puzzleManager.GetComponent<GameControll>();
                controller.diableanimation(currentSelectedObject);
                controller.checkForWord();
            }
            currentSelectedObject = null;
            pointsList.Clear();
            isTouchMoved = false;
        }
    }

    // The record is kept when the game closes, with whatever changed since the last save.
    void OnApplicationQuit()
    {
        Google.CloudSave.Instance.SaveData();
    }

    /// <summary>
    /// Reads Resources "Data/Puzzles": cluster display names and, per "Cluster N", its level rows.
    /// </summary>
    void LoadPuzzles()
    {
        TextAsset asset = (TextAsset)Resources.Load("Data/Puzzles", typeof(TextAsset));
        Dictionary<string, object> root = MiniJSON.Json.Deserialize(asset.text) as Dictionary<string, object>;
        GamePuzzles.Clear();
        ClusterNames.Clear();
        totalLvels = 0;
        foreach (KeyValuePair<string, object> cluster in (Dictionary<string, object>)root["Clusters"])
        {
            Dictionary<string, object> entry = (Dictionary<string, object>)cluster.Value;
            List<Dictionary<string, object>> levels = ((List<object>)entry["Levels"]).Cast<Dictionary<string, object>>().ToList();
            GamePuzzles[cluster.Key] = levels;
            ClusterNames[cluster.Key] = Convert.ToString(entry["Name"]);
            totalLvels += levels.Count;
        }
    }

    /// <summary>
    /// Called back once the Play Games sign-in has settled (or failed, or the game is offline).
    /// </summary>
    public void startGame()
    {
        if (isGameStart)
        {
            return;
        }
        isGameStart = true;
        isLoading = true;
        Data.Instance.LoadFromCloud();
        PlayerPrefs.SetString("CurrentCluster", Data.Instance.m_CurrentCluster);
        PlayerPrefs.SetString("CurrentLevel", Data.Instance.m_CurrentLevel);
        packName = Data.Instance.m_CurrentCluster;
        currentClusterDisplayName = Data.Instance.GetClusterNameWithClusterNumber(packName);
        if (loadingPanel != null)
        {
            loadingPanel.SetActive(false);
        }
        currentLevel = Spawn("MainBoard");
        CurrentActivescreen = Screens.MainMenu;
        PreviousActivescreen = Screens.MainMenu;
        AudioManager.instance.BGMusic("music_menu loop");
        // A Facebook log-in kept from an earlier run brings the profile and the friends back.
        if (isinternetAvailable && FBManager.mInstance.LoginCheck())
        {
            FBManager.mInstance.GetProfile();
            FBManager.mInstance.GetFriendsList();
        }
    }

    GameObject Spawn(string prefabName)
    {
        return Instantiate(ResourceDatabase.Instance().GetPrefab(prefabName), MainPanel.transform, false);
    }

    #region Screens
    public void addMaptoView()
    {
        mapObjectins = Spawn("Map");
        mapObject = mapObjectins;
        currentLevel = mapObjectins;
        returnToMainBoardFromMap = false;
        PreviousActivescreen = CurrentActivescreen;
        CurrentActivescreen = Screens.Map;
    }

    public void addMainbg()
    {
        returnToMainBoardFromMap = true;
        if (mapObjectins != null)
        {
            Destroy(mapObjectins);
        }
        mapObjectins = null;
        mapObject = null;
        currentLevel = Spawn("MainBoard");
        CurrentActivescreen = Screens.MainMenu;
        PreviousActivescreen = Screens.MainMenu;
    }

    public void addLevelsPanel(string packName)
    {
        this.packName = packName;
        currentClusterDisplayName = Data.Instance.GetClusterNameWithClusterNumber(packName);
        scrollComplete = true;
        Spawn("LevelPanel");
    }

    /// <summary>
    /// Puts the board up once per level start: Level calls this before and after it reads the
    /// row, and the board's GameControll reads the row's values when it starts on the next frame.
    /// </summary>
    public void addGameBoard()
    {
        if (GameObject.Find("GameBoard(Clone)") != null || puzzleManager != null)
        {
            return;
        }
        LoadingBg = Spawn("Loading");
        Spawn("GameBoard");
        // The map waits, hidden, under the board until the player goes back to it.
        if (mapObjectins != null)
        {
            mapObjectins.SetActive(false);
        }
        toDestroy = GameObject.Find("LevelPanel(Clone)");
        startLevelClicked = true;
        PreviousActivescreen = CurrentActivescreen;
        CurrentActivescreen = Screens.GamePlay;
        AudioManager.instance.BGMusic("music_gameplay loop-01");
    }

    public void addMaptoViewFromGame()
    {
        GameObject board = GameObject.Find("GameBoard(Clone)");
        if (board != null)
        {
            Destroy(board);
        }
        puzzleManager = null;
        ShowMap();
        currentLevel = mapObjectins;
        AudioManager.instance.BGMusic("music_menu loop");
    }

    /// <summary>
    /// Brings the map that waited under the board back, with the balance as it is now.
    /// </summary>
    void ShowMap()
    {
        if (mapObjectins == null)
        {
            addMaptoView();
        }
        mapObjectins.SetActive(true);
        mapObjectins.GetComponent<PanelManager>().CoinsText.text = Data.Instance.m_Chips.ToString();
    }

    public void addShop()
    {
        PurchaseSuccess = false;
        // Where a popup over the shop goes back to once the shop is gone.
        SecondBackScreen = CurrentActivescreen;
        PreviousActivescreen = CurrentActivescreen;
        CurrentActivescreen = Screens.Shop;
        Spawn("Shop");
    }

    public void addContactUsShop()
    {
        PreviousActivescreen = CurrentActivescreen;
        CurrentActivescreen = Screens.Contact;
        Spawn("contactUs");
    }

    public void addDailyReward()
    {
        Spawn("DailyRewards");
    }

    public void ShowRateUs()
    {
        PreviousActivescreen = CurrentActivescreen;
        CurrentActivescreen = Screens.RateUs;
        rateUsPanel.SetActive(true);
    }

    public void DisableRateUs()
    {
        rateUsPanel.SetActive(false);
        CurrentActivescreen = PreviousActivescreen;
    }

    /// <summary>
    /// Shows a message popup: the plain one, the Facebook connect variant, or the one that offers
    /// a rewarded video. The source ("internet", "fb", "Ads" or "") tells the popup what closing it
    /// resumes.
    /// </summary>
    public void addPopUptextPanel(string msg, string source, bool fbPrompt, bool watchVideo)
    {
        string prefabName = watchVideo ? "WatchVideoPopUpPanel" : fbPrompt ? "FbPopupPanel" : "PopupPanel";
        PreviousActivescreen = CurrentActivescreen;
        GameObject popup = Spawn(prefabName);
        PopupPanel panel = popup.GetComponent<PopupPanel>();
        panel.classcalled = source;
        if (panel.Paneltext != null)
        {
            panel.Paneltext.text = msg;
        }
    }

    /// <summary>
    /// The watch button of the popup that offers a rewarded video: it closes the popup and shows
    /// the video, whose reward AdsManager.ADRewards puts up over the screen beneath.
    /// </summary>
    public void OnWatchVideoClicked()
    {
        popuppanelinst.GetComponent<PopupPanel>().AddMainBg();
        if (!isinternetAvailable)
        {
            addPopUptextPanel("Please Check your Internet Connection", "Ads", false, false);
            return;
        }
        OnWatchButtonClicked = true;
        AdsManager.Instance.CacheVideoAD();
        AdsManager.Instance.isShowingVideoAd = true;
        AdsManager.Instance.ShowVideoAD();
    }

    public void showLevelComplete()
    {
        oldLevel = !LevelNumberChanged && !clusterCompleted;
        LevelComplete = Spawn("LevelComplete");
        if (clusterCompleted)
        {
            clusterCompleted = false;
            // The cluster-complete screen and its popups work the map under it. It reads the
            // unlocked cluster as packName and still shows the finished one's display name.
            ShowMap();
            packName = Data.Instance.m_CurrentCluster;
            object_clusterComplete = Spawn("ClusterComplete");
        }
    }

    public void showrewardclaimforcollectingsilkworms()
    {
        Spawn("LevelCompletewithsilkworms");
    }
    #endregion

    public void GetDelayed(float seconds, Action callback)
    {
        StartCoroutine(Delayed(seconds, callback));
    }

    IEnumerator Delayed(float seconds, Action callback)
    {
        yield return new WaitForSeconds(seconds);
        callback();
    }

    public DateTime getTodaysDate()
    {
        return DateTime.Now;
    }

    /// <summary>
    /// Keeps the unlocked front level in Data, the saved record and PlayerPrefs.
    /// </summary>
    public void saveCurrnelevel(string cluster, string level)
    {
        Data.Instance.m_CurrentCluster = cluster;
        Data.Instance.m_CurrentLevel = level;
        Google.CloudSave.Instance.Data.currentCluster = cluster;
        Google.CloudSave.Instance.Data.currentLevel = level;
        PlayerPrefs.SetString("CurrentCluster", cluster);
        PlayerPrefs.SetString("CurrentLevel", level);
        Google.CloudSave.Instance.SaveData();
    }

    public int getPlayingClusterNumber()
    {
        return int.Parse(playingCluster.Split(' ')[1]);
    }

    public int getCurrentUnlockedPack()
    {
        return int.Parse(Data.Instance.m_CurrentCluster.Split(' ')[1]);
    }

    /// <summary>
    /// The letters one character at a time, and the words of Resources "Data/Words" that they
    /// spell (each letter used once).
    /// </summary>
    public void getAllCahracters(string letters)
    {
        allCharacters = letters.ToUpper().Select(c => c.ToString()).ToList();
        TextAsset list = (TextAsset)Resources.Load("Data/Words", typeof(TextAsset));
        List<string> words = new List<string>();
        foreach (string line in list.text.Split('\n'))
        {
            string word = line.Trim().ToUpper();
            List<string> left = new List<string>(allCharacters);
            if (word.Length >= 2 && word.All(c => left.Remove(c.ToString())))
            {
                words.Add(word);
            }
        }
        allWords = string.Join(",", words);
    }

    /// <summary>
    /// Keeps what the special-level path has just marked in PlayerPrefs, and the saved record.
    /// </summary>
    public void WriteToFile()
    {
        PlayerPrefs.Save();
        Google.CloudSave.Instance.SaveData();
    }

    /// <summary>
    /// Starts the 7-day calendar of daily rewards over.
    /// </summary>
    public void ResetDate()
    {
        List<string> days = Google.CloudSave.Instance.Data.Days;
        for (int i = 0; i < days.Count; i++)
        {
            days[i] = "false";
        }
    }

    public void NativeShareAction(bool inGameplay)
    {
        string text = inGameplay
            ? "Help me find the words of level " + playingLevel + " in " + currentClusterDisplayName + "!"
            : "Come play this great word game with me!";
        Application.OpenURL("share:?text=" + Uri.EscapeDataString(text));
    }

    public void CancelAllNotifications()
    {
        Prime31.EtceteraAndroid.cancelAllNotifications();
    }

    public void CancelDailyRewardNotifications()
    {
        Google.CloudSave.Instance.Data.isDailyRewardPopUpActive = false;
    }

    public void addWordToSelectedContainer(GameObject tile)
    {
        puzzleManager.GetComponent<GameControll>().addWordToSelectedContainer(tile);
    }
}
