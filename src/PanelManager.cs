/*
 * Glue for the menu, map and board panels: button handlers and animation hooks forward taps to the
 * GameManager singleton, play sounds through AudioManager, start video ads through AdsManager and
 * report most actions to AnalyticsManager. Many handlers build the same event dictionary of
 * levelNo, clusterName and score, with 1 and a fixed cluster name as fallbacks. While an action is
 * pending, the GameControll touch object on the puzzle manager is switched on, and each exit path
 * that releases input switches it off again. Daily rewards and the invite popup are decided by
 * comparing today's date with the play and install dates kept in cloud save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using Google;

/// <summary>
/// Instances sit on more than one panel: enableCallTodestroy looks up the copy on Map(Clone), and
/// showShop checks whether it is itself that copy, so fields a panel does not use stay unassigned
/// and are null-checked.
/// </summary>
public class PanelManager : MonoBehaviour {

    /// <summary>
    /// Shows Data.Instance.m_Chips; set in Start and refreshed on the map's copy by
    /// enableCallTodestroy.
    /// </summary>
    public TextMeshProUGUI CoinsText;
    public Cliam claimpanelinst;
    public GameObject BottomHud;
    public GameObject shoppanel;
    public GameObject settingsPanel;
    public GameObject Contactuspanel;
    public ShopManager shopinstance;
    public contactManager contactinstance;
    public GameObject needleGlow;
    public GameObject playRippleLoop;
    public GameObject PlayButton;
    public GameObject alerts;
    public GameObject adRewards;
    public PopupPanel popuppanelinst;
    public bool isquitenable = false;
    public bool isbuttonclicked;
    public GameObject fbLoginObject;
    public GameObject AskFriendsBtn;
    /// <summary>
    /// setButtonsInteractable turns all five of these back on, so all must be assigned wherever it
    /// can run.
    /// </summary>
    public Button shopButton, settingsButton, ShopTopBtn, ContactUsButton, FbLoginButton;
    #region Unity Methods

    // Use this for initialization
    void Start()
    {
        // Not every panel assigns a coins label, so the chip count is written only when one is
        // present.
        if (CoinsText != null)
        {
            CoinsText.text = Data.Instance.m_Chips.ToString();
        }
        if (playRippleLoop != null)
        {
            // The Animator is enabled before Play because a disabled Animator does not advance the
            // state it is told to play; enableCallTodestroy disables it again.
            playRippleLoop.GetComponent<Animator>().enabled = true;
            playRippleLoop.GetComponent<Animator>().Play("PlayRippleLoop");
        }
    }

    /// <summary>
    /// OnEnable runs every time the object is activated, so the login button follows the
    /// cloud-saved flag each time the panel is shown: visible until isFirstTimeFBLogin becomes
    /// true.
    /// </summary>
    void OnEnable() {
        if (fbLoginObject != null) {
            if (!Google.CloudSave.Instance.Data.isFirstTimeFBLogin) {
                fbLoginObject.SetActive(true);
            }
            else {
                fbLoginObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same effect as SetExtraBoxInteractable, releasing touch and re-enabling the extra word
    /// button, but with no null checks, so the puzzle manager and its GameControll must exist.
    /// </summary>
    void SetActive()
    {
        GameManager.instance.puzzleManager.GetComponent<GameControll>().touch.SetActive(false);        
        GameManager.instance.puzzleManager.GetComponent<GameControll>().extraWordButton.interactable = true;
    }

    /// <summary>
    /// Locks the extra word button and switches touch on first; each guard that bails out restores
    /// both through SetExtraBoxInteractable, while the success path leaves touch on for the ad
    /// flow. An ad already showing returns with the lock left as is.
    /// </summary>
    public void OnVideoAdBtnClick()
    {

        if (GameManager.instance.puzzleManager != null)
        {
            GameControll controller = GameManager.instance.puzzleManager.GetComponent<GameControll>();
            if (controller != null)
            {
                controller.extraWordButton.interactable = false;
                controller.touch.SetActive(true);
                // With no words left there is nothing to reward, so input is restored and the
                // method returns before any sound plays.
                if (controller.allWords.Count == 0)
                {
                    controller.extraWordButton.interactable = true;
                    controller.touch.SetActive(false);
                    return;
                }
            }
        }

        if (GameManager.instance.playingCluster == "Cluster 1")
        {
            // Tutorial gate for the first two levels of Cluster 1: for example, level "2" with
            // PlayerPrefs TUT1_2 not equal to "true" restores input and returns, leaving the ad
            // unshown.
            if ((PlayerPrefs.GetString("TUT1_1") != "true" && GameManager.instance.playingLevel == "1") ||
        (PlayerPrefs.GetString("TUT1_2") != "true" && GameManager.instance.playingLevel == "2"))
            {
                SetExtraBoxInteractable();
                return;
            }
        }
        AudioManager.instance.playButtonSound("generic_button tap");
        if (AdsManager.Instance.isShowingVideoAd)
        {
            return;
        }

        if(!GameManager.instance.isinternetAvailable)
        {
            GameManager.instance.addPopUptextPanel("Please Check your Internet Connection", "Ads", false,false);
            SetExtraBoxInteractable();
            return;
        }
        // Only one video reward per level: once isVideoAdRewarded is set, a further tap just shows
        // the popup and unlocks input.
        if (GameManager.instance.isVideoAdRewarded)
        {
            GameManager.instance.addPopUptextPanel("You are already rewarded for the current level", "Ads", false,false);
            SetExtraBoxInteractable();
            return;
        }
        if (AdsManager.Instance != null && !GameManager.instance.isVideoAdRewarded)
        {           
            GameManager.instance.puzzleManager.GetComponent<GameControll>().touch.SetActive(true);
            AdsManager.Instance.CacheVideoAD();
            // Both flags are set before ShowVideoAD, so a second tap while the ad runs stops at
            // the isShowingVideoAd check above.
            AdsManager.Instance.isVideoAdClaimScreenOn = true;
            AdsManager.Instance.isShowingVideoAd = true;
            AdsManager.Instance.ShowVideoAD();
        }
    }

    public void SetExtraBoxInteractable() {
         
        if (GameManager.instance.puzzleManager != null)
        {
            GameControll controller = GameManager.instance.puzzleManager.GetComponent<GameControll>();
            if (controller != null)
            {
                controller.extraWordButton.interactable = true;
                controller.touch.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Quit confirmation: runs only when an alerts panel is assigned, clears the cloud login flag,
    /// sends APP_QUIT with level, cluster and chips, then quits.
    /// </summary>
    public void OnYespressed()
    {
        AudioManager.instance.playButtonSound("generic_button tap");
        if (alerts != null)
        {
            Google.CloudSave.Instance.IsLoginSuccessful = false;
            Dictionary<string, object> eventParams = new Dictionary<string, object>();
            if (!string.IsNullOrEmpty(GameManager.instance.playingLevel))
            {
                eventParams.Add("levelNo", GameManager.instance.playingLevel);
            }
            else
            {
                // The levelNo value is a string level name when known and the int 1 otherwise, so
                // the analytics side receives mixed types.
                eventParams.Add("levelNo", 1);
            }
            if (!string.IsNullOrEmpty(GameManager.instance.currentClusterDisplayName))
            {
                eventParams.Add("clusterName", GameManager.instance.currentClusterDisplayName);
                
            }
            else
            {
                eventParams.Add("clusterName", "SATIN");
            }
            eventParams.Add("score", Data.Instance.m_Chips);
            AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.APP_QUIT, eventParams);
          
            // Application.Quit is ignored in the Unity editor, so this path ends the app only in a
            // player build.
            Application.Quit();
        }
    }

    /// <summary>
    /// Starts the tick sound only when a timed word exists; setTimeToTimedLetter is set either way.
    /// </summary>
    public void setTimerToLetter() {
        if (!string.IsNullOrEmpty(GameManager.instance.puzzleManager.GetComponent<GameControll>().timedWord))
        {
            AudioManager.instance.playtimedwordsound("timer tick_full");
            // With music off, the source is restarted at zero volume rather than left stopped.
            if (!Data.Instance.isMusicOn)
            {
                AudioManager.instance.timedWordaudioSource.volume = 0;
                AudioManager.instance.timedWordaudioSource.Play();
            }
        }
        GameManager.instance.setTimeToTimedLetter = true;

    }

    public void ResetTimerToLetter() {
        // Stops the tick only if the source exists and is playing, then clears the flag that
        // setTimerToLetter raised.
        if(AudioManager.instance.timedWordaudioSource != null && AudioManager.instance.timedWordaudioSource.isPlaying)
        AudioManager.instance.timedWordaudioSource.Stop();
        GameManager.instance.setTimeToTimedLetter = false;
    }
    
    /// <summary>
    /// Requires alerts to be assigned; the Animator is enabled so the PopUp state actually plays.
    /// </summary>
    public void makeAlertsEnable()
    {
        alerts.SetActive(true);
        alerts.GetComponent<Animator>().enabled = true;
        alerts.GetComponent<Animator>().Play("PopUp");
      
    }

    public void AddFriendsToCluster() {
        // The coroutine is started by its string name, so renaming AddFriendsInClusterWithDelay
        // without updating this string makes the call find nothing.
        StartCoroutine("AddFriendsInClusterWithDelay");
    }

    /// <summary>
    /// Walks every level group under the map's content; with internet, a live FB login and the
    /// saved login flag, each MapLevel's Start is rerun so it can add friend icons, otherwise every
    /// friend child under ParentOfFrnds is destroyed. The login check is re-evaluated for each
    /// group.
    /// </summary>
    private IEnumerator AddFriendsInClusterWithDelay() {
        MapLevel[] maplevelscripts = null;
        GameObject map = GameObject.Find("Map(Clone)");
        if (map != null)
        {
            // Content is found by a fixed child path 0/0/0 under Map(Clone); changing the map
            // prefab's hierarchy changes what this reaches.
            GameObject Content = map.transform.GetChild(0).transform.GetChild(0).GetChild(0).gameObject;

            for (int i = 0; i < Content.transform.childCount; i++)
            {
                maplevelscripts = Content.transform.GetChild(i).GetComponentsInChildren<MapLevel>();
                if (GameManager.instance.isinternetAvailable && FBManager.mInstance.LoginCheck() && Data.Instance.isFacebookLoggedin)
                {

                    for (int k = 0; k < maplevelscripts.Length; k++)
                    {
                        // Waits 0.1 s before each level, so 3 groups of 10 levels take about 3
                        // seconds to refresh.
                        yield return new WaitForSeconds(0.1f);

                        maplevelscripts[k].Start();
                    }
                }

                else
                {

                    for (int k = 0; k < maplevelscripts.Length; k++)
                    {
                        Transform FriendParentTransform = maplevelscripts[k].ParentOfFrnds;
                        foreach (Transform childTransform in FriendParentTransform)
                        {
                            // Destroy takes effect at the end of the frame, so the children being
                            // enumerated are not removed mid-loop.
                            Destroy(childTransform.gameObject);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Dismisses the quit popup: plays PopUpEnd, returns the screen state to MainMenu and hides the
    /// panel after a delay. MainBoard(Clone) must exist whenever alerts is assigned, as its
    /// Animator is used unchecked.
    /// </summary>
    public void OnNoPress()
    {
        
        GameObject mainboard = GameObject.Find("MainBoard(Clone)");
        AudioManager.instance.playButtonSound("generic_button tap");
        if (alerts != null)
        {
            alerts.GetComponent<Animator>().enabled = true;
	        mainboard.GetComponent<Animator>().enabled = true;
            GameManager.instance.CurrentActivescreen = GameManager.Screens.MainMenu;
            alerts.GetComponent<Animator>().Play("PopUpEnd");
	        StartCoroutine(disablealertwithdelay());
        }
    }

    IEnumerator disablealertwithdelay()
    {
        // The 0.6 s wait lets PopUpEnd play before the panel is deactivated; isquitpopupActive is
        // cleared only then.
        yield return new WaitForSeconds(0.6f);
        GameManager.instance.isquitpopupActive = false;
        alerts.SetActive(false);
    }
    
    public void NeedleGlowEvent()
    {
        if (needleGlow != null)
        {
            needleGlow.GetComponent<Animator>().enabled = true;
            needleGlow.GetComponent<Animator>().Play("NeedleGlow");
        }
    }
    

    public void addButtonSound() {
        AudioManager.instance.playButtonSound("generic_button tap");
    }

    /// <summary>
    /// Opening settings: records the Settings screen, blocks the Play button until PlayAnim calls
    /// setButtonsInteractable, and sends SETTINGS_OPEN.
    /// </summary>
    public void addSettingsButtonSound()
    {
        AudioManager.instance.playButtonSound("generic_button tap");
        GameManager.instance.CurrentActivescreen = GameManager.Screens.Settings;
        PlayButton.GetComponent<Button>().interactable = false;
        Dictionary<string, object> eventParams = new Dictionary<string, object>();
        if (!string.IsNullOrEmpty(GameManager.instance.playingLevel))
        {
            eventParams.Add("levelNo", GameManager.instance.playingLevel);
        }
        else
        {
            eventParams.Add("levelNo", 1);
        }
        if (!string.IsNullOrEmpty(GameManager.instance.currentClusterDisplayName))
        {
            eventParams.Add("clusterName", GameManager.instance.currentClusterDisplayName);
            
        }
        else
        {
            eventParams.Add("clusterName", "SATIN");
        }
        eventParams.Add("score", Data.Instance.m_Chips);
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.SETTINGS_OPEN, eventParams);
       
    }

    public void addMaptoView() {

        GameManager.instance.addMaptoView();
    }

    public void addMainbg()
    {
        AudioManager.instance.playButtonSound("generic_button tap");
        // The tap sound plays even when map touches are disabled; only the hand-off to GameManager
        // is skipped.
        if (GameManager.instance.disableTouchesMap) {
            return;
        }

        isbuttonclicked = true;
        GameManager.instance.addMainbg();

    }

    public void addDaycheck()
    {
        DayDifference();
    }

    /// <summary>
    /// Sets both saved dates to today, so the next DayDifference sees zero for both, and resets the
    /// free-hint flag to "false".
    /// </summary>
    public void resetdate()
    {
        DateTime resetDate = GameManager.instance.getTodaysDate();
        GameManager.instance.ResetDate();
        Google.CloudSave.Instance.Data.PlayDate = resetDate.ToString();
        Google.CloudSave.Instance.Data.gameInstalleddate = resetDate.ToString();
        PlayerPrefs.SetString("rewardfreehint", "false");

    }
    /// <summary>
    /// Saved dates are strings written with DateTime.ToString and read back with
    /// Convert.ToDateTime, which follows the current culture and throws on text it cannot parse; a
    /// null string becomes DateTime.MinValue, giving a huge gap that dayCheck treats as a reset.
    /// </summary>
    public void DayDifference()
    {
        DateTime oldDate = Convert.ToDateTime(Google.CloudSave.Instance.Data.PlayDate);
        DateTime installDate = Convert.ToDateTime(Google.CloudSave.Instance.Data.gameInstalleddate);
        DateTime currentDate = GameManager.instance.getTodaysDate();
        TimeSpan timePlayDiffr = currentDate.Subtract(oldDate);
        TimeSpan gameinstalledDiffr = currentDate.Subtract(installDate);
        dayCheck(timePlayDiffr, gameinstalledDiffr);
    }

    /// <summary>
    /// Picks one of four outcomes from whole days since install and the exact time since last play.
    /// Example: installed 3 days ago, last played 30 hours ago, so the second branch reads Days[2]
    /// and, if it holds "false", moves PlayDate to today and grants the daily reward. Last played
    /// 50 hours ago instead, so reset and invite. Last played 10 hours ago, so invite only if no
    /// friend was added.
    /// </summary>
    public void dayCheck(TimeSpan playdiffr, TimeSpan gameinstalleddiffr)
    {
        TimeSpan oneday = new TimeSpan(24, 0, 0);
        TimeSpan twoday = new TimeSpan(48, 0, 0);
        // A negative day count means the install date lies after today.
        if (gameinstalleddiffr.Days < 0 && !GameManager.instance.newFriendAdded)
        {
            ShowInvitePopUp();

        }
        else if (gameinstalleddiffr.Days > 0 && playdiffr >= oneday && playdiffr < twoday && gameinstalleddiffr.Days <= 7)
        {
            string claimed = Google.CloudSave.Instance.Data.Days[gameinstalleddiffr.Days - 1];
            // bool.Parse accepts only "True" or "False" in any case and throws on anything else
            // stored in Days.
            bool claim = bool.Parse(claimed);
            if (!claim)
            {
                Google.CloudSave.Instance.Data.PlayDate = GameManager.instance.getTodaysDate().ToString();
                GameManager.instance.addDailyReward();
            }
        }
        else if (playdiffr > twoday || (gameinstalleddiffr.Days > 7 && !GameManager.instance.newFriendAdded)) {
            resetdate();
            // The reward end time uses DateTime.Now plus one day, while the other dates come from
            // GameManager.getTodaysDate.
            Google.CloudSave.Instance.Data.DailyRewardsEndTime = System.DateTime.Now.AddDays(1).ToString();
            ShowInvitePopUp();
        }
        else
        {
            if (!GameManager.instance.newFriendAdded)
            {
                ShowInvitePopUp();
            }
        }
    }

    public void addLevelsPanel(string packName)
    {
        GameManager.instance.addLevelsPanel(packName);
    }

    public void DisableAlertWhenBackPressed()
    {
        GameManager.instance.isAlertOff = true;
    }
    public void PlayMainBoardBackANimation() {
        GetComponent<Animator>().Play("MainBoardBack");
    }

    /// <summary>
    /// Disables the map's Share button first; offline or with store products not yet loaded, it
    /// shows a popup, re-enables Share, plays the back animation on the second Animator under
    /// BottomHud and replays SetAnim, otherwise opens the shop.
    /// </summary>
    public void showShop() {
        if (this.gameObject.name == "Map(Clone)") {
            gameObject.GetComponent<MapController>().ShareButton.GetComponent<Button>().interactable = false;
        }
        if (GameManager.instance.playingCluster == "Cluster 1")
        {
            if( (PlayerPrefs.GetString("TUT1_1") != "true" && GameManager.instance.playingLevel == "1" ) ||
        (PlayerPrefs.GetString("TUT1_2") != "true" && GameManager.instance.playingLevel == "2"))
              return;
        }

        if (GameManager.instance.disableTouchesMap) {
            return;
        }
        addButtonSound();
        if (!GameManager.instance.isinternetAvailable || !InAppPurchase.Instance.gotProductsFromStore)
        {
            GameManager.instance.addPopUptextPanel("Please check your internet connection and try again", string.Empty, false, false);
            if (this.gameObject.name == "Map(Clone)")
            {
                gameObject.GetComponent<MapController>().ShareButton.GetComponent<Button>().interactable = true;
            }

            Animator[] bottomanimations = BottomHud.GetComponentsInChildren<Animator>();
            // GetComponentsInChildren includes BottomHud itself and searches depth-first, so index
            // 1 depends on the HUD's hierarchy order and on there being at least two Animators.
            bottomanimations[1].Play("LevelPanelPopUpBack");
            startSettingsAnim(1);
            return;
        }

        GameManager.instance.addShop();
    }

    /// <summary>
    /// Same offline fallback as showShop, using the third Animator under BottomHud, but without the
    /// tutorial, touch or store-product checks.
    /// </summary>
    public void showContactShop()
    {
      
        if (!GameManager.instance.isinternetAvailable)
        {
            GameManager.instance.addPopUptextPanel("Please check your internet connection and try again", string.Empty, false, false);
            Animator[] bottomanimations = BottomHud.GetComponentsInChildren<Animator>();
            bottomanimations[2].Play("LevelPanelPopUpBack");
            startSettingsAnim(1);
            return;
        }

        GameManager.instance.addContactUsShop(); 
    }

    /// <summary>
    /// Destroys the loading background once, clearing the reference so a second call skips it, then
    /// runs removeMap.
    /// </summary>
    public void removeLoaginAfterAnim() {
        if (GameManager.instance.LoadingBg != null)
        {
            Destroy(GameManager.instance.LoadingBg);
            GameManager.instance.LoadingBg = null;
        }   
        removeMap();
    }

    /// <summary>
    /// Play tapped: adds the map, sends PLAY_TAPPED without a cluster name, switches music,
    /// disables the Play button component, copies chips to the map's label and sets CallTodestroy
    /// so removeToDestroy will destroy toDestroy.
    /// </summary>
    public void enableCallTodestroy() {

        addMaptoView();
        GameManager.instance.isAlertOff = true;
        Dictionary<string, object> eventParams = new Dictionary<string, object>();
        if (!string.IsNullOrEmpty(GameManager.instance.playingLevel))
        {
            eventParams.Add("levelNo", GameManager.instance.playingLevel);
        }
        else
        {
            eventParams.Add("levelNo", 1);
        }
        eventParams.Add("score", Data.Instance.m_Chips);
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.PLAY_TAPPED, eventParams);
      
        AudioManager.instance.BGMusic("music_menu loop");
        PlayButton.GetComponent<Button>().enabled = false;
        GameObject map = GameObject.Find("Map(Clone)");
        if (map != null)
        {
            map.GetComponent<PanelManager>().CoinsText.text = Data.Instance.m_Chips.ToString();
        }
        GameManager.instance.CallTodestroy = true;
        if (playRippleLoop != null)
        {
            playRippleLoop.GetComponent<Animator>().enabled = false;
            playRippleLoop.SetActive(false);
        }
    }

    public void ChangePositionOfmainBoard()
    {
        GameObject mainboard = GameObject.Find("MainBoard(Clone)");
        if (mainboard != null)
        {
            // Each call raises the board by 12 local units, so repeated calls add up.
            mainboard.GetComponent<RectTransform>().localPosition = new Vector3(mainboard.GetComponent<RectTransform>().localPosition.x, (mainboard.GetComponent<RectTransform>().localPosition.y + 12), mainboard.GetComponent<RectTransform>().localPosition.z);
        }
    }

    /// <summary>
    /// Destroys the main board and sets both current and previous screen to Map; toDestroy is
    /// destroyed only after enableCallTodestroy has set CallTodestroy.
    /// </summary>
    public void removeToDestroy() {
        GameObject mainboard = GameObject.Find("MainBoard(Clone)");

        if (mainboard != null)
        {
            GameManager.instance.CurrentActivescreen = GameManager.Screens.Map;
            GameManager.instance.PreviousActivescreen = GameManager.Screens.Map;
            Destroy(mainboard);
        }
        if (GameManager.instance.CallTodestroy && GameManager.instance.toDestroy != null)
        {
            Destroy(GameManager.instance.toDestroy);
            GameManager.instance.toDestroy = null;
        }

        
        
    }

    public void removeMap() {
        // ShowTutorial runs unless the PlayerPrefs key "false" holds "true".
        if (PlayerPrefs.GetString("false") != "true" && GameManager.instance.puzzleManager != null)
        {
            GameControll controller = GameManager.instance.puzzleManager.GetComponent<GameControll>();
            controller.ShowTutorial();
        }

        if (GameManager.instance.toDestroy != null)
        {
            Destroy(GameManager.instance.toDestroy);
            GameManager.instance.toDestroy = null;
        }
        // A main board that is the current level is not destroyed here but kept in toDestroy, so
        // the next removeMap or removeToDestroy call removes it.
        if (GameManager.instance.currentLevel.name.Equals("MainBoard(Clone)")) {
            GameManager.instance.toDestroy = GameManager.instance.currentLevel;
        }
        
        
        if (GameManager.instance.returnToMainBoardFromMap && GameManager.instance.mapObjectins != null )
        {
            Destroy(GameManager.instance.mapObjectins);
            GameManager.instance.mapObjectins = null;
        }
        
        int clusterNumber = 0;
        string clusterName = GameManager.instance.playingCluster;
        if (!string.IsNullOrEmpty(clusterName)) {
            // "Cluster 12" splits to parts[1] "12", giving 12, which is above 10, so the banner
            // shows. A name with no space throws IndexOutOfRangeException, and a non-numeric
            // second part throws FormatException.
            string[] parts = clusterName.Split(new[] { ' ' }); // Split at the space
            clusterNumber = int.Parse(parts[1]); // Convert the second element back to an int
        }
        if (AdsManager.Instance != null && clusterNumber > 10) {
            AdsManager.Instance.ShowBannerAD();
            GameManager.instance.startLevelClicked = false;
        }
        
    }

    /// <summary>
    /// Every direct child of BottomHud must carry an Animator, since GetComponent is used without a
    /// null check; isAlertOff is cleared first.
    /// </summary>
    public void startSettingsAnim(int anim)
    {
        GameManager.instance.isAlertOff = false;

        if (BottomHud != null)
        {
            BottomHud.SetActive(true);
            foreach (Transform animObjTrans in BottomHud.transform)
            {
                animObjTrans.GetComponent<Animator>().enabled = true;
                animObjTrans.GetComponent<Animator>().Play("SetAnim");
            }
        }
    }

    public void resetSettingsAnim()
    {
        if (BottomHud != null)
        {
            BottomHud.SetActive(true);
            foreach (Transform animObjTrans in BottomHud.transform)
            {
                animObjTrans.GetComponent<Animator>().enabled = true;
                animObjTrans.GetComponent<Animator>().Play("SetAnimBack");
            }
        }
    }

    public void removePanelAfterAnim() {

        // Destroys this panel's object and then forces a full garbage collection.
        Destroy(this.gameObject);
        GC.Collect();
    }

    /// <summary>
    /// Closing settings: re-enables the main buttons and every settings control, sends
    /// SETTINGS_CLOSE, plays MainBoardLoop2, and picks GamePlay or MainMenu depending on whether a
    /// GameBoard(Clone) exists. The analytics and re-enabling run only when settingsPanel holds a
    /// Settings component.
    /// </summary>
    public void PlayAnim()
    {
        Settings settingsScriptReference = settingsPanel.GetComponentInChildren<Settings>();
        if (settingsScriptReference != null)
        {
            setButtonsInteractable();
            settingsScriptReference.loginBtn.GetComponent<Button>().interactable = true;
            settingsScriptReference.rateUsBtn.GetComponent<Button>().interactable = true;
            settingsScriptReference.MusicOn.interactable = true;
            settingsScriptReference.SoundOn.interactable = true;
            settingsScriptReference.NotificationOn.interactable = true;
            Dictionary<string, object> eventParams = new Dictionary<string, object>();
            if (!string.IsNullOrEmpty(GameManager.instance.playingLevel))
            {
                eventParams.Add("levelNo", GameManager.instance.playingLevel);
            }
            else
            {
                eventParams.Add("levelNo", 1);
            }
            if (!string.IsNullOrEmpty(GameManager.instance.currentClusterDisplayName))
            {
                eventParams.Add("clusterName", GameManager.instance.currentClusterDisplayName);

            }
            else
            {
                eventParams.Add("clusterName", "SATIN");
            }
            eventParams.Add("score", Data.Instance.m_Chips);
            AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.SETTINGS_CLOSE, eventParams);
        }
        
        gameObject.GetComponent<Animator>().Play("MainBoardLoop2");
        GameManager.instance.issettingson = false;
        GameObject gameBoard = GameObject.Find("GameBoard(Clone)");
        if (gameBoard != null)
        {
            GameManager.instance.animationStarted = false;
            GameManager.instance.CurrentActivescreen = GameManager.Screens.GamePlay;
        }
        else 
        {
            GameManager.instance.CurrentActivescreen = GameManager.Screens.MainMenu;
        }
       
    }

    public void SettingAnimationEnd()
    {
        // PlayAnim clears this flag again when settings close.
        GameManager.instance.issettingson = true;
    }

    /// <summary>
    /// Online and not logged in, fetches friends with setButtonsInteractable as the callback;
    /// offline, shows a popup and records the FacebookLogin screen. FBBUTTON_TAP is sent in every
    /// case, with entry_point MainBoard.
    /// </summary>
    public void OnFbBtnAction() {

        if (GameManager.instance.isinternetAvailable)
        {
            if (!FBManager.mInstance.LoginCheck())
            {
                FBManager.mInstance.GetFriendsListForMap(setButtonsInteractable);
            }
        }
        else if (!GameManager.instance.isinternetAvailable)
        {
            GameManager.instance.ispopupOn = true;
            GameManager.instance.addPopUptextPanel("Please check your internet connection.", string.Empty, false, false);
            GameManager.instance.CurrentActivescreen = GameManager.Screens.FacebookLogin;
        }
        Dictionary<string, object> eventParams = new Dictionary<string, object>();
        if (!string.IsNullOrEmpty(GameManager.instance.playingLevel))
        {
            eventParams.Add("levelNo", GameManager.instance.playingLevel);
        }
        else
        {
            eventParams.Add("levelNo", 1);
        }
        if (!string.IsNullOrEmpty(GameManager.instance.currentClusterDisplayName))
        {
            eventParams.Add("clusterName", GameManager.instance.currentClusterDisplayName);

        }
        else
        {
            eventParams.Add("clusterName", "SATIN");
        }
        eventParams.Add("score", Data.Instance.m_Chips);
        eventParams.Add("entry_point", "MainBoard");
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.FBBUTTON_TAP, eventParams);
       
    }

    public void setButtonsInteractable() {
        PlayButton.GetComponent<Button>().interactable = true;
        shopButton.enabled = true;
        shopButton.interactable = true;
        settingsButton.enabled = true;
        settingsButton.interactable = true;
        ContactUsButton.enabled = true;
        ContactUsButton.interactable = true;
        ShopTopBtn.interactable = true;
        FbLoginButton.interactable = true;
    }

    /// <summary>
    /// Shows the invite popup at most once while isInvitePopUpShow stays true. Resources.Load
    /// returns null if the prefab path is missing, and Instantiate then throws.
    /// </summary>
    public void ShowInvitePopUp()
    {
        if (!GameManager.instance.isInvitePopUpShow)
        {
            GameObject invitePopUp = Resources.Load("Prefab/InvitePopupPanel") as GameObject;
            Instantiate(invitePopUp, GameManager.instance.MainPanel.transform, false);
            GameManager.instance.CurrentActivescreen = GameManager.Screens.InvitePopUp;
            GameManager.instance.isInvitePopUpShow = true;
        }
    }

    /// <summary>
    /// After the Cluster 1 tutorial gate, locks touch and scales the Ask Friends button up to 1.2
    /// over 0.1 s; iTween then calls ScaleDownShareButton by name on this object.
    /// </summary>
    public void NativeShareAction() {

        if (GameManager.instance.playingCluster == "Cluster 1")
        {
            if ((PlayerPrefs.GetString("TUT1_1") != "true" && GameManager.instance.playingLevel == "1") ||
                (PlayerPrefs.GetString("TUT1_2") != "true" && GameManager.instance.playingLevel == "2"))
                return;
        }

        GameManager.instance.puzzleManager.GetComponent<GameControll>().touch.SetActive(true);
        AudioManager.instance.playButtonSound("generic_button tap");
        iTween.ScaleTo(AskFriendsBtn, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.1f, "easeType", iTween.EaseType.easeOutSine, "onCompleteTarget", gameObject, "onComplete", "ScaleDownShareButton"));
    }
    public void ScaleDownShareButton() {

        iTween.ScaleTo(AskFriendsBtn, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.1f, "easeType", iTween.EaseType.easeInSine));
        // Invoke looks the method up by name, so the share runs 0.4 s after the scale-down starts.
        Invoke("NativeShareActionInGamePlay", 0.4f);
    }

    /// <summary>
    /// Offline, shows a popup, records the current screen as previous and releases touch at once.
    /// Online, starts the share, sends ASKFRIENDS_TAP and releases touch after
    /// GameManager.GetDelayed with 1.
    /// </summary>
    public void NativeShareActionInGamePlay()
    {

        if (!GameManager.instance.isinternetAvailable)
        {
            GameManager.instance.ispopupOn = true;
            GameManager.instance.addPopUptextPanel("Please check your internet connection.", string.Empty, false, false);
            GameManager.instance.PreviousActivescreen = GameManager.instance.CurrentActivescreen;
            Enabletouch();
            return;
        }
        
        GameManager.instance.NativeShareAction(true);
        Dictionary<string, object> eventParams = new Dictionary<string, object>();
        if (!string.IsNullOrEmpty(GameManager.instance.playingLevel))
        {
            eventParams.Add("levelNo", GameManager.instance.playingLevel);
        }
        else
        {
            eventParams.Add("levelNo", 1);
        }
        if (!string.IsNullOrEmpty(GameManager.instance.currentClusterDisplayName))
        {
            eventParams.Add("clusterName", GameManager.instance.currentClusterDisplayName);

        }
        else
        {
            eventParams.Add("clusterName", "SATIN");
        }
        eventParams.Add("score", Data.Instance.m_Chips);
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.ASKFRIENDS_TAP, eventParams);
       
        GameManager.instance.GetDelayed(1, delegate()
        { 
            Enabletouch();
            Debug.Log("Made buttons interactable");
            
        });
    }

    /// <summary>
    /// Switches the touch object off, the last step of SetExtraBoxInteractable, without changing
    /// the extra word button.
    /// </summary>
    public void Enabletouch() {
        GameManager.instance.puzzleManager.GetComponent<GameControll>().touch.SetActive(false);
    }
    #endregion Unity Methods
}
