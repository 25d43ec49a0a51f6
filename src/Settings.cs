/*
 * Runs a settings panel. It copies the stored music, sound and notification toggles from
 * Data.Instance onto on/off labels, Animator states and AudioManager flags, and each tap writes
 * the new toggle back to both Data.Instance and the cloud-save data. Start reads the starting
 * state and wires the Google button to sign in or sign out. OnEnable replays the toggles at a high
 * animator speed so the switches snap into place. The rate-us, Facebook and Google buttons run a
 * two-step iTween press whose string-named onComplete callback does the real work, sometimes after
 * a further Invoke delay.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using System;
using UnityEngine.UI;
using Google;
using GooglePlayGames;
using Facebook.Unity;

public class Settings : MonoBehaviour
{
    /// <summary>
    /// Each On/Off label pair is shown or hidden through its enabled flag. The tap handlers enable
    /// one label of a pair and disable the other.
    /// </summary>
    public TextMeshProUGUI musicOn;
    public TextMeshProUGUI musicOff;
    public TextMeshProUGUI soundsOn;
    public TextMeshProUGUI soundsOff;
    public TextMeshProUGUI notificationOn;
    public TextMeshProUGUI fbstatustext;
    public TextMeshProUGUI notificationOff;
    public TextMeshProUGUI googleStatusText;

    /// <summary>
    /// These buttons are made non-interactable when the panel closes. CloseButton is also locked
    /// during the rate-us and Facebook press animations, and MakeButtonsInteractable or
    /// OnRateBtnAction unlock it.
    /// </summary>
    public Button MusicOn;
    public Button SoundOn;
    public Button NotificationOn;
    public Button CloseButton;
    public Button googleButton;
    /// <summary>
    /// Shown by AssingFriendsScore when it builds rows and hidden by
    /// OnLoadingBoardCloseButtonClicked.
    /// </summary>
    public GameObject LeaderBoard;

    /// <summary>
    /// Each of these objects must carry an Animator that has On/Off states and a matching bool
    /// parameter.
    /// </summary>
    public GameObject soundAnim;
    public GameObject musicAnim;
    public GameObject notificationAnim;
    /// <summary>
    /// The Facebook button. It is pressed through OnFacebookButtonClicked, and Start moves it to a
    /// fixed anchored position.
    /// </summary>
    public GameObject loginBtn;
    public GameObject rateUsBtn;
    /// <summary>
    /// Row prefab cloned once per leaderboard entry under scoreFrndsParent. It needs a
    /// RectTransform and a FacebookProfileItem.
    /// </summary>
    public GameObject scoreFrnds;
    /// <summary>
    /// Hidden in Start and shown only after a Google authentication succeeds.
    /// </summary>
    public GameObject QuitObject;
    public GameObject logoutButtonObject;

    /// <summary>
    /// The Google button shows connectedSprite while signed out, when it offers "Connect", and
    /// disconnectedSprite while signed in.
    /// </summary>
    public Sprite connectedSprite;
    public Sprite disconnectedSprite;
    public Image googleImage;

    public Transform scoreFrndsParent;
    /// <summary>
    /// Found in Start from MainBoard(Clone). It stays null when no such object exists, and the
    /// close handler then skips the bottom HUD.
    /// </summary>
    public PanelManager panelmanagerinst;
    /// <summary>
    /// Blocks repeat rate-us taps until OnRateBtnAction clears the flag.
    /// </summary>
    public bool israteusbtnpresses;
    /// <summary>
    /// Static, so all Settings instances share it. Start and the offline branch of OnFbBtnAction
    /// clear it.
    /// </summary>
    public static bool isfbbtnpressed;
    public bool isFcaebooklogin;

    private DateTime startTime;
    private DateTime endTime;
    /// <summary>
    /// This GameObject is the one scaled by the Google press animation, while googleButton is the
    /// Button whose click listeners are swapped.
    /// </summary>
    public GameObject GoogleButton;
    // Use this for initialization

    void Start()
    {
        // Clear the tap guards so a newly opened panel accepts presses.
        israteusbtnpresses = false;
        isfbbtnpressed = false;
        // The notification flag is pulled from cloud-save data before it is read below. The music
        // and sound flags are used as Data.Instance already holds them.
        Data.Instance.isNotificationOn = Google.CloudSave.Instance.Data.IsNotificationsOn;
        // In each branch AudioManager.isMusicOn is set before BGMusic is called. When
        // GameBoard(Clone) exists the gameplay track is chosen, otherwise the menu track.
        if (Data.Instance.isMusicOn)
        {
			musicOn.enabled = true;
			AudioManager.instance.isMusicOn = true;
            GameObject GameBoard = GameObject.Find("GameBoard(Clone)");
            if (GameBoard != null)
            {
                AudioManager.instance.BGMusic(SoundConstants.BG_MUSIC);
            }
            else
            {
                AudioManager.instance.BGMusic(SoundConstants.MENU_MUSIC);
            }
            musicAnim.GetComponent<Animator>().enabled = true;
            // The bool parameter sets which end the switch animation rests on.
            musicAnim.GetComponent<Animator>().SetBool("MusicOn", true);
        }
        else
        {
            musicOff.enabled = true;
			AudioManager.instance.isMusicOn = false;
            AudioManager.instance.BGMusic(SoundConstants.MENU_MUSIC);
            musicAnim.GetComponent<Animator>().enabled = true;
            musicAnim.GetComponent<Animator>().SetBool("MusicOn", false);
        }
        // The sound branches also re-request the background track, chosen by whether a game board
        // exists.
        if (Data.Instance.isSoundsOn)
        {
            soundsOn.enabled = true;
            AudioManager.instance.isSoundOn = true;
            GameObject GameBoard = GameObject.Find("GameBoard(Clone)");
            if (GameBoard != null)
            {
                AudioManager.instance.BGMusic(SoundConstants.BG_MUSIC);
            }
            else
            {
                AudioManager.instance.BGMusic(SoundConstants.MENU_MUSIC);
            }
            soundAnim.GetComponent<Animator>().enabled = true;
            soundAnim.GetComponent<Animator>().SetBool("SoundOn", true);

        }
        else
        {
            soundsOff.enabled = true;
            AudioManager.instance.isSoundOn = false;
            GameObject GameBoard = GameObject.Find("GameBoard(Clone)");
            if (GameBoard != null)
            {
                AudioManager.instance.BGMusic(SoundConstants.BG_MUSIC);
            }
            else
            {
                AudioManager.instance.BGMusic(SoundConstants.MENU_MUSIC);
            }
            soundAnim.GetComponent<Animator>().enabled = true;
            soundAnim.GetComponent<Animator>().SetBool("SoundOn", false);

        }

        // The notification fields are null-checked, so a panel built without them still starts.
        if (Data.Instance.isNotificationOn)
        {
            if (notificationOn != null)
                notificationOn.enabled = true;

            if (notificationOff != null)
                notificationOff.enabled = false;

            if (notificationAnim != null)
            {
                notificationAnim.GetComponent<Animator>().enabled = true;
                notificationAnim.GetComponent<Animator>().SetBool("NotificationOn", true);
            }

        }
        else
        {
            if (notificationOn != null)
                notificationOn.enabled = false;

            if (notificationOff != null)
                notificationOff.enabled = true;

            if (notificationAnim != null)
            {
                notificationAnim.GetComponent<Animator>().enabled = true;
                notificationAnim.GetComponent<Animator>().SetBool("NotificationOn", false);
            }
        }

        // Only the logged-in text is set here. OnEnable sets the "Connect" case.
        if (fbstatustext != null)
        {
            if (FBManager.mInstance.LoginCheck())
            {
                fbstatustext.SetText("Disconnect");
            }
        }
        
        GameObject MainBoard = GameObject.Find("MainBoard(Clone)");
        if (MainBoard != null)
        {
            panelmanagerinst = MainBoard.GetComponent<PanelManager>();
        }

        // Show the logout button and move the Facebook button to a fixed spot.
        logoutButtonObject.SetActive(true);
        loginBtn.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(201f, -310f);

        // When offline, the shared cloud-save login flag is forced false, so the Google button
        // below offers Connect.
        if (!GameManager.instance.isinternetAvailable)
        {
            Google.CloudSave.Instance.IsLoginSuccessful = false;
        }

        // Start runs once per component, so exactly one listener is added here. The sign-in and
        // sign-out handlers clear all listeners before they attach the opposite one.
        if (Google.CloudSave.Instance.IsLoginSuccessful)
        {
            googleImage.sprite = disconnectedSprite;
            googleStatusText.text = "Disconnect";
            googleButton.onClick.AddListener(() => LogOut());
        }
        else
        {
            googleImage.sprite = connectedSprite;
            googleStatusText.text = "Connect";
            googleButton.onClick.AddListener(() => SignIn());
        }
        QuitObject.SetActive(false);
    }

    /// <summary>
    /// Unity calls OnEnable before Start on the first enable, and again every time the panel is
    /// re-enabled. Both times it resyncs the switches and the Facebook label.
    /// </summary>
    private void OnEnable()
    {
        changeButtonSettings();
        if (fbstatustext != null)
        {
            if (FBManager.mInstance.LoginCheck())
            {
                fbstatustext.SetText("Disconnect");
            }
            else
            {
                fbstatustext.SetText("Connect");
            }
        }


    }

    #region Facebook
    /// <summary>
    /// Clears the old rows, then adds one row for the local player followed by one per entry in
    /// FBManager.AppFriends. It does this only when online, FBManager reports a login and
    /// Data.Instance also marks Facebook as logged in. Otherwise it shows a popup.
    /// </summary>
    public void AssingFriendsScore()
    {

        // Destroy is deferred to the end of the frame, so removing children inside this loop does
        // not disturb it.
        foreach (Transform child in scoreFrndsParent)
        {
            Destroy(child.gameObject);
        }
        if (GameManager.instance.isinternetAvailable && FBManager.mInstance.LoginCheck() && Data.Instance.isFacebookLoggedin)
        {
            GameManager.instance.FrndsListOnMap = true;

            // The local player's row is built from FBManager profile data and the current cluster
            // and level.
            PWFriends fbUserProfile = new PWFriends();
            string name = FBManager.mInstance.profilename;
            fbUserProfile.id = FBManager.mInstance.facebookUserID;
            fbUserProfile.name = name;
            fbUserProfile.ClusterNumber = Data.Instance.m_CurrentCluster;
            fbUserProfile.ClusterName = Data.Instance.GetClusterNameWithClusterNumber(fbUserProfile.ClusterNumber);
            fbUserProfile.PlayerLevel = Data.Instance.m_CurrentLevel;
            fbUserProfile.PlayerLevelID = GameManager.instance.playingLevelID;             
            fbUserProfile.profilePictureURL = FBManager.mInstance.photoURL;

           LeaderBoard.SetActive(true);

           GameObject newProfile = GameObject.Instantiate(scoreFrnds, scoreFrndsParent, false);
           newProfile.GetComponent<RectTransform>().localScale = Vector3.one;
           newProfile.GetComponent<FacebookProfileItem>().InIt(fbUserProfile);
            
            // The player's row comes first, so friend i gets serial i + 2. For example, three
            // friends are numbered 2, 3 and 4.
            for (int i = 0; i < FBManager.mInstance.AppFriends.Count; i++)
            {
                GameManager.instance.FrndsListOnMap = true;
                newProfile = GameObject.Instantiate(scoreFrnds, scoreFrndsParent, false);
                newProfile.GetComponent<RectTransform>().localScale = Vector3.one;
                newProfile.GetComponent<FacebookProfileItem>().SerialNumber.text = (i + 2).ToString();
                newProfile.GetComponent<FacebookProfileItem>().InIt(FBManager.mInstance.AppFriends[i]);
            }

        }
        else
        {
            GameManager.instance.addPopUptextPanel("You must loggin to Facebook", "", false, false);
        }

    }
    #endregion

    #region Fb Button Actions
    /// <summary>
    /// Toggles the Facebook login and then polls checkStatus every 0.1 s, starting 0.1 s later, so
    /// the label updates once the login call completes. OnDisable is the only place the poll is
    /// cancelled.
    /// </summary>
    public void OnFbBtnAction()
    {
        if (GameManager.instance.isinternetAvailable)
        {
            if (!FBManager.mInstance.LoginCheck())
            {
                FBManager.mInstance.Login();
            }
            else
            {
                FBManager.mInstance.logout();
            }
            InvokeRepeating("checkStatus", 0.1f, 0.1f);
        }
        else if (!GameManager.instance.isinternetAvailable)
        {
            isfbbtnpressed = false;
            GameManager.instance.ispopupOn = true;
            GameManager.instance.addPopUptextPanel("Please check your internet connection.", "", false, false);
            GameManager.instance.CurrentActivescreen = GameManager.Screens.FacebookLogin;
        }
        // This runs in both branches and unlocks the buttons 0.3 s later.
        Invoke("MakeButtonsInteractable", 0.3f);

    }

    public void MakeButtonsInteractable()
    {
        rateUsBtn.GetComponent<Button>().interactable = true;
        CloseButton.interactable = true;
    }

    #endregion

    #region OnButtonactions

    /// <summary>
    /// Locks the other buttons, then scales the button to 0.8 over 0.1 s. iTween then calls
    /// ScaleDownRateUs by name, which starts the 0.6 rest scale and invokes OnRateBtnAction 0.4 s
    /// later, about 0.5 s after the tap.
    /// </summary>
    public void OnRateUsClicked()
    {
        if (!israteusbtnpresses)
        {
            israteusbtnpresses = true;
            loginBtn.GetComponent<Button>().interactable = false;
            CloseButton.interactable = false;

            AudioManager.instance.playButtonSound(SoundConstants.GENERIC_BUTTON_TAP);
            iTween.ScaleTo(rateUsBtn, iTween.Hash("scale", new Vector3(0.8f, 0.8f, 0.8f), "time", 0.1f, "easeType", iTween.EaseType.linear,
                                                    "onCompleteTarget", gameObject, "onComplete", "ScaleDownRateUs"));
        }
    }

	/// <summary>
	/// Unlocks the buttons and clears the guard before the rate-us screen opens, so returning to
	/// settings works.
	/// </summary>
	public void OnRateBtnAction(){
        GameManager.instance.CurrentActivescreen = GameManager.Screens.RateUs;
        israteusbtnpresses = false;
        loginBtn.GetComponent<Button>().interactable = true;
        CloseButton.interactable = true;
        GameManager.instance.launchedRateUSFromSettings = true;
        GameManager.instance.ShowRateUs();

    }

    public void ScaleDownRateUs()
    {
        iTween.ScaleTo(rateUsBtn, iTween.Hash("scale", new Vector3(0.6f, 0.6f, 0.6f), "time", 0.1f, "easeType", iTween.EaseType.easeOutBack));
        Invoke("OnRateBtnAction", 0.4f);
    }


    /// <summary>
    /// Uses Animator.Play with state names, unlike Start's SetBool. A speed of 15 (9 or 5 for
    /// notifications) makes each switch reach its end almost at once when the panel is re-enabled.
    /// </summary>
    private void changeButtonSettings()
    {
        //Changing SoundSettings On or Off
        if (Data.Instance.isSoundsOn)
        {
            soundsOn.enabled = true;
            AudioManager.instance.isSoundOn = true;
            soundAnim.GetComponent<Animator>().enabled = true;
            soundAnim.GetComponent<Animator>().Play("SoundOn");
            soundAnim.GetComponent<Animator>().speed = 15f;
        }
        else
        {
            soundsOff.enabled = true;
            AudioManager.instance.isSoundOn = false;
            soundAnim.GetComponent<Animator>().enabled = true;
            soundAnim.GetComponent<Animator>().Play("SoundOff");
            soundAnim.GetComponent<Animator>().speed = 15f;
        }


        //Changeing Music Settings On or Off
        if (Data.Instance.isMusicOn)
        {
            musicOn.enabled = true;
            AudioManager.instance.isMusicOn = true;
            GameObject GameBoard = GameObject.Find("GameBoard(Clone)");
            if (GameBoard != null)
            {
                AudioManager.instance.BGMusic(SoundConstants.BG_MUSIC);
            }
            else
            {
                AudioManager.instance.BGMusic(SoundConstants.MENU_MUSIC);
            }
            musicAnim.GetComponent<Animator>().enabled = true;
            musicAnim.GetComponent<Animator>().Play("MusicOn");
            musicAnim.GetComponent<Animator>().speed = 15f;
        }
        else
        {
            // Turning music off always requests the menu track, whether or not a game board is
            // present.
            musicOff.enabled = true;
            AudioManager.instance.isMusicOn = false;
            AudioManager.instance.BGMusic(SoundConstants.MENU_MUSIC);
            musicAnim.GetComponent<Animator>().enabled = true;
            musicAnim.GetComponent<Animator>().Play("MusicOff");
            musicAnim.GetComponent<Animator>().speed = 15f;
        }
        

        if (notificationAnim != null)
        {
            if (Data.Instance.isNotificationOn)
            {
                notificationOn.enabled = true;
                notificationOff.enabled = false;
                notificationAnim.GetComponent<Animator>().enabled = true;
                notificationAnim.GetComponent<Animator>().Play("NotificationOn");
                notificationAnim.GetComponent<Animator>().speed = 9f;

            }
            else
            {
                notificationOn.enabled = false;
                notificationOff.enabled = true;
                notificationAnim.GetComponent<Animator>().enabled = true;
                notificationAnim.GetComponent<Animator>().Play("NotificationOff");
                notificationAnim.GetComponent<Animator>().speed = 5f;
            }

        }


    }

    /// <summary>
    /// Stops the Facebook status poll started by OnFbBtnAction.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke("checkStatus");
    }

    public void OnCloseButtonClicked()
    {
        // The panel is destroyed 0.1 s later.
        Destroy(gameObject, 0.1f);
    }

    public void OnLoadingBoardCloseButtonClicked()
    {
        LeaderBoard.SetActive(false);
    }

    /// <summary>
    /// Plays SettingsBack on the nearest Animator found on this object or a parent. When a
    /// PanelManager was found, it also replays the pop-back animation on every BottomHud child
    /// (each needs an Animator) and locks this panel's buttons so they can't be tapped while it
    /// exits.
    /// </summary>
    public void OnSettingsCloseButtonClicked()
    {
        GetComponentInParent<Animator>().Play("SettingsBack");
        AudioManager.instance.playButtonSound(SoundConstants.GENERIC_BUTTON_TAP);
        if (panelmanagerinst != null)
        {
            foreach (Transform child in panelmanagerinst.BottomHud.transform)
            {
                child.GetComponent<Animator>().enabled = true;
                child.GetComponent<Animator>().Play("LevelPanelPopUpBack");
            }
            panelmanagerinst.setButtonsInteractable();
            loginBtn.GetComponent<Button>().interactable = false;
            rateUsBtn.GetComponent<Button>().interactable = false;
            MusicOn.interactable = false;
            SoundOn.interactable = false;
            NotificationOn.interactable = false;
        }
    }

    public void AddButtonSound()
    {
        AudioManager.instance.playButtonSound(SoundConstants.GENERIC_BUTTON_TAP);
    }
    /// <summary>
    /// Also clears GameManager's issettingson flag.
    /// </summary>
    public void AddSettingsButtonSound()
    {
        AudioManager.instance.playButtonSound(SoundConstants.GENERIC_BUTTON_TAP);
        GameManager.instance.issettingson = false;
    }

    /// <summary>
    /// Flips the stored flag and mirrors it to cloud-save data, then updates the labels,
    /// AudioManager and the switch. Speed 1 gives the full-length animation here, against 15 in
    /// changeButtonSettings.
    /// </summary>
    public void OnMusicButtonClicked()
    {
        AudioManager.instance.playButtonSound(SoundConstants.GENERIC_BUTTON_TAP);
        Data.Instance.isMusicOn = !Data.Instance.isMusicOn;
        Google.CloudSave.Instance.Data.IsMusicOn = Data.Instance.isMusicOn;
        if (Data.Instance.isMusicOn)
        {
            musicOn.enabled = true;
            musicOff.enabled = false;
            AudioManager.instance.isMusicOn = true;
            GameObject GameBoard = GameObject.Find("GameBoard(Clone)");
            if (GameBoard != null)
            {
                AudioManager.instance.BGMusic(SoundConstants.BG_MUSIC);
            }
            else
            {
                AudioManager.instance.BGMusic(SoundConstants.MENU_MUSIC);
            }
            musicAnim.GetComponent<Animator>().enabled = true;
            musicAnim.GetComponent<Animator>().Play("MusicOn");
            musicAnim.GetComponent<Animator>().speed = 1f;
        }
        else
        {
            musicOn.enabled = false;
            musicOff.enabled = true;
            AudioManager.instance.isMusicOn = false;
            GameObject GameBoard = GameObject.Find("GameBoard(Clone)");
            if (GameBoard != null)
            {
                AudioManager.instance.BGMusic(SoundConstants.BG_MUSIC);
            }
            else
            {
                AudioManager.instance.BGMusic(SoundConstants.MENU_MUSIC);
            }

            musicAnim.GetComponent<Animator>().enabled = true;
            musicAnim.GetComponent<Animator>().Play("MusicOff");
            musicAnim.GetComponent<Animator>().speed = 1f;
        }

    }
    /// <summary>
    /// Same pattern as the music toggle, applied to sound effects. Both branches re-request the
    /// background track according to whether a game board exists.
    /// </summary>
    public void OnSoundsButtonClicked()
    {
        AudioManager.instance.playButtonSound(SoundConstants.GENERIC_BUTTON_TAP);
        Data.Instance.isSoundsOn = !Data.Instance.isSoundsOn;
        Google.CloudSave.Instance.Data.IsSoundOn = Data.Instance.isSoundsOn;
        if (Data.Instance.isSoundsOn)
        {
            soundsOn.enabled = true;
            soundsOff.enabled = false;
            AudioManager.instance.isSoundOn = true;
            GameObject GameBoard = GameObject.Find("GameBoard(Clone)");
            if (GameBoard != null)
            {
                AudioManager.instance.BGMusic(SoundConstants.BG_MUSIC);
            }
            else
            {
                AudioManager.instance.BGMusic(SoundConstants.MENU_MUSIC);
            }
            soundAnim.GetComponent<Animator>().enabled = true;
            soundAnim.GetComponent<Animator>().Play("SoundOn");
            soundAnim.GetComponent<Animator>().speed = 1f;
        }
        else
        {
            soundsOn.enabled = false;
            soundsOff.enabled = true;
            AudioManager.instance.isSoundOn = false;
            GameObject GameBoard = GameObject.Find("GameBoard(Clone)");
            if (GameBoard != null)
            {
                AudioManager.instance.BGMusic(SoundConstants.BG_MUSIC);
            }
            else
            {
                AudioManager.instance.BGMusic(SoundConstants.MENU_MUSIC);
            }
            soundAnim.GetComponent<Animator>().enabled = true;
            soundAnim.GetComponent<Animator>().Play("SoundOff");
            soundAnim.GetComponent<Animator>().speed = 1f;
        }

    }
    /// <summary>
    /// Besides the stored flags, it writes the state as 1 or 0 to an Animator integer parameter and
    /// to PlayerPrefs.
    /// </summary>
    public void OnNotificationButtonClicked()
    {
        AudioManager.instance.playButtonSound(SoundConstants.GENERIC_BUTTON_TAP);
        Data.Instance.isNotificationOn = !Data.Instance.isNotificationOn;
        Google.CloudSave.Instance.Data.IsNotificationsOn = Data.Instance.isNotificationOn;
        if (Data.Instance.isNotificationOn)
        {
            notificationOn.enabled = true;
            notificationOff.enabled = false;
            notificationAnim.GetComponent<Animator>().Play("NotificationOn");
            notificationAnim.GetComponent<Animator>().speed = 1f;
            notificationAnim.GetComponent<Animator>().SetInteger("1", 1);
            PlayerPrefs.SetInt("1", 1);

        }
        else
        {
            notificationOn.enabled = false;
            notificationOff.enabled = true;
            notificationAnim.GetComponent<Animator>().Play("NotificationOff");
            notificationAnim.GetComponent<Animator>().speed = 1f;
            notificationAnim.GetComponent<Animator>().SetInteger("1", 0);
            PlayerPrefs.SetInt("1", 0);

        }
    }

    /// <summary>
    /// Cancels notifications through GameManager, through the Prime31 Android plugin and again for
    /// daily rewards.
    /// </summary>
    public void Cancelnotif()
    {
        GameManager.instance.CancelAllNotifications();
        Prime31.EtceteraAndroid.cancelAllNotifications();
        Debug.Log("inside cancelnotif");
        GameManager.instance.CancelDailyRewardNotifications();
    }
    public void OnPrivacyButtonClicked()
    {
        Application.OpenURL("https://publisher.example/privacy-policy");
    }
    /// <summary>
    /// The invite dialog opens only when FBManager reports a login. Otherwise a popup asks the user
    /// to log in.
    /// </summary>
    public void OnInviteButtonClicked()
    {
        if (FBManager.mInstance.LoginCheck())
        {
			FBManager.mInstance.InviteFriends();
        }
            
        else
        {
            GameManager.instance.addPopUptextPanel("Please login to facebook", "", false, false);
        }
    }

    /// <summary>
    /// Same press pattern as rate-us. ScaleDownFB then sends an analytics event and invokes
    /// OnFbBtnAction 0.4 s later.
    /// </summary>
    public void OnFacebookButtonClicked()
    {
        if (!isfbbtnpressed)
        {
            isfbbtnpressed = true;
            rateUsBtn.GetComponent<Button>().interactable = false;
            CloseButton.interactable = false;
            AudioManager.instance.playButtonSound(SoundConstants.GENERIC_BUTTON_TAP);
            iTween.ScaleTo(loginBtn.gameObject, iTween.Hash("scale", new Vector3(0.8f, 0.8f, 0.8f), "time", 0.1f, "easeType", iTween.EaseType.linear,
                                            "onCompleteTarget", gameObject, "onComplete", "ScaleDownFB"));
        }
    }

    public void ScaleDownFB()
    {
        iTween.ScaleTo(loginBtn.gameObject, iTween.Hash("scale", new Vector3(0.6f, 0.6f, 0.6f), "time", 0.1f, "easeType", iTween.EaseType.easeOutBack));
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        // levelNo is the playingLevel string when it is set, otherwise the integer 1. For example,
        // an empty playingLevel sends 1.
        if (!(string.IsNullOrEmpty(GameManager.instance.playingLevel)))
        {
            dictionary.Add("levelNo", GameManager.instance.playingLevel); 
        }
        else
        {
            dictionary.Add("levelNo", 1);
        }
        // The cluster name falls back to a fixed literal when GameManager has none.
        if (!(string.IsNullOrEmpty(GameManager.instance.currentClusterDisplayName)))
        {
            dictionary.Add("clusterName", GameManager.instance.currentClusterDisplayName);
        }
        else
        {
            dictionary.Add("clusterName", "SATIN");
        }
        dictionary.Add("score", Data.Instance.m_Chips);
        dictionary.Add("entry_point", "Settings");
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.FBBUTTON_TAP, dictionary);
        Invoke("OnFbBtnAction", 0.4f);
    }
    /// <summary>
    /// Called every 0.1 s by InvokeRepeating. It only rewrites the label from FBManager's current
    /// login state.
    /// </summary>
    public void checkStatus()
    {
        if (FBManager.mInstance.LoginCheck())
        {
            fbstatustext.SetText("Disconnect");
        }
        else
        {
            fbstatustext.SetText("Connect");
        }
    }

    /// <summary>
    /// Null results are ignored, and result errors are printed to the console.
    /// </summary>
    protected void HandleResult(IResult result)
    {
        if (result == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(result.Error))
        {
            print(result.Error);
        }
        else if (!result.Cancelled)
        {
            if (!string.IsNullOrEmpty(result.RawResult))
            {

            }
        }
    }

    #region Google SignIn

    /// <summary>
    /// The loading panel appears first. It is hidden again in ScaleDownGoogleButton, either in the
    /// offline branch or in the authentication callback, whatever the result.
    /// </summary>
    public void SignIn()
    {
        GameManager.instance.loadingPanel.SetActive(true);

        // The button scales to (0.9, 0.7) over 0.1 s. iTween then calls ScaleDownGoogleButton by
        // name.
        iTween.ScaleTo(GoogleButton.gameObject, iTween.Hash("scale", new Vector3(0.9f, 0.7f, 1f), "time", 0.1f, "easeType", iTween.EaseType.linear, "onCompleteTarget", gameObject, "onComplete", "ScaleDownGoogleButton"));
    }

    public void ScaleDownGoogleButton()
    {
        iTween.ScaleTo(GoogleButton.gameObject, iTween.Hash("scale", new Vector3(0.7f, 0.6f, 1f), "time", 0.1f, "easeType", iTween.EaseType.easeOutBack));

        if (GameManager.instance.isinternetAvailable)
        {
            // The UI changes only on success. On failure the button keeps its sign-in listener.
            Social.localUser.Authenticate((success) =>
            {
                if (success)
                {
                    googleImage.sprite = disconnectedSprite;
                    googleStatusText.text = "Disconnect";
                    QuitObject.SetActive(true);
                    googleButton.onClick.RemoveAllListeners();
                    googleButton.onClick.AddListener(() => LogOut());
                }
                GameManager.instance.loadingPanel.SetActive(false);
            });
        }
        else
        {
            GameManager.instance.addPopUptextPanel("Please check your internet connection.", "", false, false);
            // Record the current screen as the previous one before the popup takes over.
            GameManager.instance.PreviousActivescreen = GameManager.instance.CurrentActivescreen;
            GameManager.instance.loadingPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Plays the tap sound, then runs the same two-step press as SignIn, ending in
    /// ScaleDownGoogleButtonInLogOut.
    /// </summary>
    public void LogOut()
    {
        AudioManager.instance.playButtonSound(SoundConstants.GENERIC_BUTTON_TAP);
        iTween.ScaleTo(GoogleButton.gameObject, iTween.Hash("scale", new Vector3(0.9f, 0.7f, 1f), "time", 0.1f, "easeType", iTween.EaseType.linear, "onCompleteTarget", gameObject, "onComplete", "ScaleDownGoogleButtonInLogOut"));
    }

    public void ScaleDownGoogleButtonInLogOut()
    {
        iTween.ScaleTo(GoogleButton.gameObject, iTween.Hash("scale", new Vector3(0.7f, 0.6f, 1f), "time", 0.1f, "easeType", iTween.EaseType.easeOutBack));

        // Sign-out and the swap back to a SignIn listener happen only when online. Offline, the
        // button stays in its signed-in state.
        if (GameManager.instance.isinternetAvailable)
        {
            Debug.Log("inside ScaleDownGoogleButtonInLogOut");
            Google.CloudSave.Instance.SignOut();
            googleImage.sprite = connectedSprite;
            googleStatusText.text = "Connect";
            googleButton.onClick.RemoveAllListeners();
            googleButton.onClick.AddListener(() => SignIn());

        }
        else
        {
            GameManager.instance.addPopUptextPanel("Please check your internet connection.", "", false, false);
            GameManager.instance.PreviousActivescreen = GameManager.instance.CurrentActivescreen;
        }
    }

    /// <summary>
    /// Clears the cloud login flag, deletes all PlayerPrefs keys (including the notification value
    /// saved above), logs out of Facebook and quits the app.
    /// </summary>
    public void QuitButtonAction()
    {
        Google.CloudSave.Instance.IsLoginSuccessful = false;
        PlayerPrefs.DeleteAll();
        FBManager.mInstance.logout();
        Application.Quit();
    }

    #endregion
}
#endregion
