/*
 * Runs a popup that either asks the player to connect a Facebook account or says there is no
 * internet connection, and it doubles as a closable popup for other screens. Start registers the
 * popup with GameManager and, when a connect button is wired, builds its content through FBPanel.
 * A tap on connect starts a login when online and always fires a tap analytics event. OnLogIn
 * records the logged-in state in Data and the cloud save data, then destroys the popup. AddMainBg
 * closes the popup and restores the previous active screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

using Facebook.Unity;
using TMPro;

public class PopupPanel : MonoBehaviour
{
    #region Variables Decalartion
    public TextMeshProUGUI Paneltext;
    public TextMeshProUGUI connectText;
    public PanelManager panelmanagerinst;

    public GameObject fbConnect;

    /// <summary>
    /// Compared with "Ads" in AddMainBg to decide whether ad flags and the puzzle's extra word
    /// button are reset on close.
    /// </summary>
    public string classcalled;

    #endregion

    /// <summary>
    /// Clears both labels before Start so nothing shows until FBPanel fills them; the null checks
    /// let the popup work without either label.
    /// </summary>
    void Awake()
    {

        if (Paneltext != null)
        {
            Paneltext.text = string.Empty;
        }
        if (connectText != null)
        {
            connectText.text = string.Empty;
        }
    }

    #region Monobehaviour Callbacks
    // Use this for initialization
    void Start()
    {
        GameManager.instance.OnWatchButtonClicked = false;
        // Looked up by its instantiated object name, so panelmanagerinst stays null when no main
        // board is in the scene; AddMainBg checks for that.
        GameObject go = GameObject.Find("MainBoard(Clone)");
        if (go != null)
        {
            panelmanagerinst = go.GetComponent<PanelManager>();
        }
        GameManager.instance.popuppanelinst = gameObject;
        // FBPanel calls SetActive on fbConnect, so popups without a connect button skip the
        // Facebook setup entirely.
        if (fbConnect != null)
        {
            FBPanel();
        }

    }
    #endregion


    #region Connect to facebook button click

    /// <summary>
    /// Offline taps close the popup instead of logging in. The analytics below still fire in both
    /// cases, because Destroy only takes effect at the end of the frame.
    /// </summary>
    public void onConnectClick()
    {

        AudioManager.instance.playButtonSound("generic_button tap");
        if (GameManager.instance.isinternetAvailable)
        {
            AudioManager.instance.PauseMusic();
            if (!FBManager.mInstance.LoginCheck())
            {
                FBManager.mInstance.Login();
            }
        }
        else
        {

            Destroy(this.gameObject);
        }
        // Chooses the reported entry point: ClusterComplete when a cluster completion screen
        // exists, LevelComplete otherwise.
        GameObject clusterComplete = GameObject.Find("ClusterComplete(Clone)");
        var dict = new Dictionary<string, object>();
        // Missing level and cluster values fall back to 1 and SATIN, so the event always carries
        // both keys; the level is a string when set and an int when defaulted.
        if (!string.IsNullOrEmpty(GameManager.instance.playingLevel))
        {
            dict.Add("levelNo", GameManager.instance.playingLevel);
        }
        else
        {
            dict.Add("levelNo", 1);
        }
        if (!string.IsNullOrEmpty(GameManager.instance.currentClusterDisplayName))
        {
            dict.Add("clusterName", GameManager.instance.currentClusterDisplayName);
        }
        else
        {
            dict.Add("clusterName", "SATIN");
        }

        dict.Add("score", Data.Instance.m_Chips);

        if (clusterComplete != null)
        {
            dict.Add("entry_point", "ClusterComplete");
        }
        else
        {
            dict.Add("entry_point", "LevelComplete");
        }
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.FBBUTTON_TAP, dict);
    }
    #endregion


    #region To add Facebook Popup
    /// <summary>
    /// Initialises the SDK first. Offline, it hides the button and shows a connection message;
    /// online but not logged in, it shows the connect prompt and moves the title to y 60. When
    /// already logged in, the labels stay as Awake left them.
    /// </summary>
    public void FBPanel()
    {
        FBManager.mInstance.InItFb();
        if (!GameManager.instance.isinternetAvailable)
        {
            connectText.text = string.Empty;
            fbConnect.SetActive(false);
            Paneltext.text = "Please check your internet connection.";
        }
        else if (!FBManager.mInstance.LoginCheck())
        {
            Paneltext.text = "Connect Your Account";
            connectText.text = "Connect";
            fbConnect.SetActive(true);
            Paneltext.GetComponent<RectTransform>().localPosition = new Vector3(Paneltext.GetComponent<RectTransform>().localPosition.x, 60, Paneltext.GetComponent<RectTransform>().localPosition.z);
        }
    }
    #endregion






    public void destroygameobject()
    {
        Destroy(this.gameObject);
    }

    #region OnlogIn
    /// <summary>
    /// Login callback decided by FB.IsLoggedIn: on success it initialises, fetches the profile,
    /// mirrors the flag into Data and the cloud save data, then closes the popup. A failed or
    /// cancelled login leaves the popup open.
    /// </summary>
    public void OnLogIn(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            FBManager.mInstance.SetInit();
            FBManager.mInstance.GetProfile();
            FBManager.mInstance.isLoggedin = true;
            Data.Instance.isFacebookLoggedin = FBManager.mInstance.isLoggedin;
            Google.CloudSave.Instance.Data.isFacebookLoggedIn = true;
            destroygameobject();
        }
    }
    #endregion


    #region for closing the popup
    /// <summary>
    /// Close handler. Popups opened for ads clear the ad flags, re-enable the extra word button and
    /// call bToGame when the puzzle has no words left.
    /// </summary>
    public void AddMainBg()
    {

        if (panelmanagerinst != null)
        {
            panelmanagerinst.setButtonsInteractable();
        }
        if (classcalled == "Ads")
        {
            AdsManager.Instance.isVideoAdClaimScreenOn = false;
            AdsManager.Instance.isShowingVideoAd = false;

            if (GameManager.instance.puzzleManager != null)
            {
                GameControll puzzleManager = GameManager.instance.puzzleManager.GetComponent<GameControll>();
                if (puzzleManager != null)
                {
                    puzzleManager.extraWordButton.interactable = true;
                    if (puzzleManager.allWords.Count == 0)
                    {
                        puzzleManager.bToGame();
                    }
                }
            }
        }
        // Returns to the previous screen. If that was the shop but no shop instance exists,
        // current and previous both fall back to SecondBackScreen.
        GameManager.instance.CurrentActivescreen = GameManager.instance.PreviousActivescreen;
        if (GameManager.instance.CurrentActivescreen == GameManager.Screens.Shop)
        {
            GameObject shop = GameObject.Find("Shop(Clone)");
            if (shop == null)
            {
                GameManager.instance.CurrentActivescreen = GameManager.instance.SecondBackScreen;
                GameManager.instance.PreviousActivescreen = GameManager.instance.SecondBackScreen;
            }
        }
        AdsManager.Instance.isShowingVideoAd = false;
        AudioManager.instance.playButtonSound("generic_button tap");
        Destroy(this.gameObject);
    }
    #endregion


}
