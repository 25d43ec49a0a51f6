/*
 * Wraps the Facebook SDK for the game as one persistent object. It initialises the SDK, logs in
 * with read permissions, then requests the profile name, picture URL and friends list; their
 * callbacks write into this object, Data.Instance, CloudSave and PlayerPrefs. A login result goes
 * from loginCallback to LoginWithPublishActions to publishcallback, which grants a one-time
 * reward, fires analytics and tidies popups and map state. Callers register parameterless
 * delegates that the matching callbacks invoke; the friends, share and delayed-login delegates are
 * cleared after they fire. Parsed friends are compared with a saved ID list so that each newly
 * seen friend earns a reward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Google;
/// <summary>
/// Meant to exist once: Awake keeps the first instance in mInstance and destroys the GameObject of
/// any later one.
/// </summary>
public class FBManager : MonoBehaviour {		//singleton pattern
    public delegate void FacebookLoginDelegate();
    public delegate void FacebookLogin_ClusComplDelegate();
    public delegate void FacebookFriendsDelegate();
    public delegate void ClusCmptShareDelegate();

    /// <summary>
    /// Fired about 4 seconds after a publishcallback run through Invoke on FacebookLoginCallBack,
    /// then set to null, so it fires once per registration.
    /// </summary>
    public FacebookLoginDelegate FacebookLogincallBack;
    /// <summary>
    /// Set by FbLoginInClusterComplete and fired on every successful publishcallback. It is never
    /// cleared here, so it fires again on later logins.
    /// </summary>
    public FacebookLogin_ClusComplDelegate FacebookLogin_ClusComplcallBack;
    /// <summary>
    /// Set by GetFriendsListForMap and fired once at the end of FriendsCallBack, whether or not
    /// parsing found any friends.
    /// </summary>
    public FacebookFriendsDelegate callBack;
    /// <summary>
    /// Set by GetClustCompleteShare and fired once, either by ShareClusterCallBack or by
    /// ShareClusterComplete when no one is logged in.
    /// </summary>
    public ClusCmptShareDelegate callBackShare;

    public static FBManager mInstance;
    public bool isLoggedin;
    public string profilename;
    public Sprite profilepic;
    /// <summary>
    /// Written only by LoginCheck. It keeps its old value after a logout.
    /// </summary>
    string accessToken;
    /// <summary>
    /// Cleared and rebuilt on each FriendsCallBack, so it only holds the result of the latest
    /// friends request.
    /// </summary>
    public List<PWFriends> AppFriends = new List<PWFriends>();
    public string facebookUserID;
    /// <summary>
    /// Set to true by every share completion and by the logged-out paths. Nothing in this class
    /// sets it back to false.
    /// </summary>
    public bool isImageShareDone;
    /// <summary>
    /// Read permissions passed to LogInWithReadPermissions; user_friends is what lets
    /// GetFriendsList return friends.
    /// </summary>
    List<string> permissions = new List<string>() { "public_profile", "email", "user_friends" };
    List<string> writePermissions = new List<string>() { "publish_actions" };
    /// <summary>
    /// Set to true once a login attempt has finished, whether it failed or succeeded; exposed
    /// through gotCallback.
    /// </summary>
    bool isUserFBLogin;
    public string photoURL;
    /// <summary>
    /// Refreshed from the Map(Clone) object in publishcallback. If no map is found, it keeps
    /// whatever it held before.
    /// </summary>
    public PanelManager mapPanelManager;
    private void Awake()
    {
        if (mInstance == null)
        {
            mInstance = this;
        }
        else if (mInstance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(this.gameObject);
        // InItFb runs on every Awake; when the SDK is already initialised, it only reports app
        // activation.
        InItFb();
    }
    public bool LoginCheck()
    {
        // Caches the token string and user ID only while a session exists. The return value
        // mirrors FB.IsLoggedIn.
        if (FB.IsLoggedIn)
        {
            this.accessToken = AccessToken.CurrentAccessToken.TokenString;
            this.facebookUserID = AccessToken.CurrentAccessToken.UserId;
        }
        return FB.IsLoggedIn;
    }
    public void PostScore()
    {
        // Sends the current level ID, not the chip count, as the score. FriendsCallBack reads each
        // friend's score back as a level ID.
        var scoreData = new Dictionary<string, string> { { "score", GameManager.instance.playingLevelID } };
        FB.API("/me/scores", HttpMethod.POST, ScorePostCallBack, scoreData); //post method
    }
    public void ScorePostCallBack(IResult res) {
        if (res.Error == null) {
        }
    }

    /// <summary>
    /// Callback of the read permissions login
    /// </summary>
    /// <param name="result">Result.</param>
    public void loginCallback(ILoginResult result)
    {
        // On an error or a cancel, this re-enables the UI that started the login. The
        // cluster-complete panel's animation takes precedence over the main board buttons.
        if(result.Error!=null || result.Cancelled)
        {
            Debug.Log("the error for FB login======" + result.Error);
            isUserFBLogin = true;
            Settings.isfbbtnpressed = false;
            GameObject mainBoard = GameObject.Find("MainBoard(Clone)");
            FacebookLogin_ClusterComplete clusterCompleteLogin = FindObjectOfType<FacebookLogin_ClusterComplete>();
            if (clusterCompleteLogin!=null)
            {
                StartCoroutine(clusterCompleteLogin.EnableAnimation());
            }
            else if (mainBoard!=null)
            {
                mainBoard.GetComponent<PanelManager>().setButtonsInteractable();
            }
        }
        // Login paused the music before opening the dialog, so it is resumed here whatever the
        // outcome.
        AudioManager.instance.ResumeMusic();
		// The session state decides the outcome independently of the error branch above.
		if (FB.IsLoggedIn)
        {
            // Runs publishcallback synchronously, so its reward, analytics and popup handling
            // finish before the flags below are set.
            LoginWithPublishActions();
            isLoggedin = true;
         
            CloudSave.Instance.Data.isFacebookLoggedIn = true;
            GetProfile();
            this.GetFriendsList();//for new friends login in Map
            Data.Instance.isFacebookLoggedin = true;
        }
        else
        {
            // A failed or cancelled login clears both the in-memory flag and the saved flag.
            Data.Instance.isFacebookLoggedin = false;
            CloudSave.Instance.Data.isFacebookLoggedIn = false;
        }
    }

    /// <summary>
    /// Requests no extra permission. It pauses the music and calls publishcallback with null, which
    /// skips that method's error branch; publishcallback resumes the music.
    /// </summary>
    public void LoginWithPublishActions()
    {
        AudioManager.instance.PauseMusic();
        this.publishcallback(null);
    }

    /// <summary>
    /// Get user fb details
    /// </summary>
    /// <param name="result"></param>
    public void publishcallback(GameObject result)
    {
        // A non-null argument is treated as a failure and gets the same UI restore as
        // loginCallback.
        if(result!=null)
        {
            Debug.Log("the error for FB login======" + result);
            isUserFBLogin = true;
            Settings.isfbbtnpressed = false;
            var clusterCompleteLogin = FindObjectOfType<FacebookLogin_ClusterComplete>();
            GameObject mainBoard = GameObject.Find("MainBoard(Clone)");
            if (clusterCompleteLogin != null)
            {
                StartCoroutine(clusterCompleteLogin.EnableAnimation());
            }
            else if (mainBoard != null)
            {
                mainBoard.GetComponent<PanelManager>().setButtonsInteractable();
            }
        }
        // These flags are set whatever the outcome, so gotCallback reports true after any run.
        isUserFBLogin = true;
        Settings.isfbbtnpressed = false;
        AudioManager.instance.ResumeMusic();
        if (FB.IsLoggedIn)
        {
            // One dictionary serves both analytics events; it is cleared before each one is
            // filled.
            Dictionary<string, object> tempDict = new Dictionary<string, object>();
            isLoggedin = true;
            CloudSave.Instance.Data.isFacebookLoggedIn = true;
            
            GetProfile();
            this.GetFriendsList();
            Data.Instance.isFacebookLoggedin = true;
            // The cluster-complete delegate fires on every successful login, before the reward
            // popup is built.
            FacebookLogin_ClusCompCallBack();
            GameObject mainBoard = GameObject.Find("MainBoard(Clone)");
            // The first-login reward is granted only while isFirstTimeFBLogin is false. The flag
            // is set to true right away, so a save earns the 500 reward once.
            if (!CloudSave.Instance.Data.isFirstTimeFBLogin)
            {
                GameObject rewardPopup = Instantiate(ResourceDatabase.Instance().GetPrefab("AdRewards"));
                rewardPopup.transform.SetParent(GameManager.instance.MainPanel.transform, false);
                rewardPopup.SetActive(true);
                CloudSave.Instance.Data.isFirstTimeFBLogin = true;
                rewardPopup.GetComponent<AddRewardClaim>().InIt("Congratulations... Grab the Reward!!!",500,string.Empty,false);
                rewardPopup.GetComponent<Animator>().enabled = true;
                rewardPopup.GetComponent<Animator>().Play("Rewards");
                if (mainBoard != null)
                {
                    // Hides the main board's Facebook login button once the reward has been
                    // granted.
                    mainBoard.GetComponent<PanelManager>().fbLoginObject.SetActive(false);
                }
                //analytics
                tempDict.Clear();
                if (!string.IsNullOrEmpty(GameManager.instance.playingLevel))
                {
                    tempDict.Add("levelNo", GameManager.instance.playingLevel);
                }
                else
                {
                    // levelNo holds a string when a level is being played and the integer 1
                    // otherwise, so its value type differs between events.
                    tempDict.Add("levelNo",1);
                }
                if (!string.IsNullOrEmpty(GameManager.instance.currentClusterDisplayName))
                {
                    tempDict.Add("clusterName", GameManager.instance.currentClusterDisplayName);
                }
                else
                {
                    // Fixed cluster name used when no cluster display name is set.
                    tempDict.Add("clusterName", "SATIN");
                }
               
                tempDict.Add("score", Data.Instance.m_Chips);
                tempDict.Add("rewards", 500);
                // During gameplay with the ClusterComplete panel open, the entry point is reported
                // as Map; otherwise it is the current screen.
                if (GameManager.instance.CurrentActivescreen == GameManager.Screens.GamePlay)
                {
                    GameObject clusterComplete = GameObject.Find("ClusterComplete(Clone)");
                    if (clusterComplete == null)
                    {
                        tempDict.Add("entry_point", GameManager.instance.CurrentActivescreen);
                    }
                    else
                    {
                        tempDict.Add("entry_point", GameManager.Screens.Map);
                    }
                }
                else
                {
                    tempDict.Add("entry_point", GameManager.instance.CurrentActivescreen);
                }
                
                  AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.FB_LOGIN_REWARDS_CLAIM, tempDict);
            }
            else
            {
                // For a returning user, when only the map is open (no cluster-complete panel and
                // no main board), map progression resumes: level-up flag, next-cluster handling,
                // scrolling on, screen set to Map.
                GameObject mapInstance = GameObject.Find("Map(Clone)");
                GameObject clusterComplete = GameObject.Find("ClusterComplete(Clone)");
                if (mapInstance != null && clusterComplete == null && mainBoard == null)
                {
                    GameManager.instance.islevelUp = true;
                    GameManager.instance.mapObjectins.GetComponent<MapController>().CallAfterClusterNextPressed();
                    GameManager.instance.mapObject.GetComponent<MapController>().EnableScrollRect();
                    GameManager.instance.CurrentActivescreen = GameManager.Screens.Map;
                }
                  
            }
            //analytics
            tempDict.Clear();
            // FB_LOGIN fires on every successful login, after the reward event on a first login.
            // It has the same fields except rewards.
            if (!string.IsNullOrEmpty(GameManager.instance.playingLevel))
            {
                tempDict.Add("levelNo", GameManager.instance.playingLevel);
            }
            else
            {
                tempDict.Add("levelNo", 1);
            }
            if (!string.IsNullOrEmpty(GameManager.instance.currentClusterDisplayName))
            {
                tempDict.Add("clusterName", GameManager.instance.currentClusterDisplayName);
            }
            else
            {
                tempDict.Add("clusterName", "SATIN");
            }
           
            tempDict.Add("score", Data.Instance.m_Chips);
            if (GameManager.instance.CurrentActivescreen == GameManager.Screens.GamePlay)
            {
                GameObject clusterComplete = GameObject.Find("ClusterComplete(Clone)");
                if (clusterComplete == null)
                {
                    tempDict.Add("entry_point", GameManager.instance.CurrentActivescreen);
                }
                else
                {
                    tempDict.Add("entry_point", GameManager.Screens.Map);
                }
            }
            else
            {
                tempDict.Add("entry_point", GameManager.instance.CurrentActivescreen);
            }
            AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.FB_LOGIN, tempDict);
        }
        else
        {
            // When no one is logged in, the share is marked done and the logged-in flag is
            // cleared.
            this.isImageShareDone = true;
            Data.Instance.isFacebookLoggedin = false;
        }
        // Popup cleanup runs whether the login succeeded or not.
        GameObject popupPanel = GameManager.instance.popuppanelinst;
        GameObject map = GameObject.Find("Map(Clone)");
        if (map != null)
        {
            mapPanelManager = map.GetComponent<PanelManager>();
        }
        if (popupPanel != null)
        {
            // When login came from the share button, friends are added to the map's cluster before
            // the popup is closed.
            if (GameManager.instance.onShareButtonClicked && mapPanelManager != null)
            {
                mapPanelManager.AddFriendsToCluster();
            }
            GameObject adReward = GameObject.Find("AdRewards(Clone)");
            // The screen becomes GamePlay only if no reward popup is open, so a first-login reward
            // keeps its screen state.
            if (adReward == null)
            {
                GameManager.instance.CurrentActivescreen = GameManager.Screens.GamePlay;
            }
            Destroy(popupPanel);
        }
        if (FacebookLogincallBack != null)
        {
            if (mapPanelManager != null)
                mapPanelManager.AddFriendsToCluster();
            // Invoke finds the method by its name string, so renaming FacebookLoginCallBack would
            // silently stop the delayed delegate.
            this.Invoke("FacebookLoginCallBack", 4);
        }
    }
    public void FacebookLoginCallBack()
    {
        // Calls the delegate and then clears it, so it fires once.
        if(FacebookLogincallBack!=null)
        {
            FacebookLogincallBack();
            FacebookLogincallBack = null;
        }
    }
    public void FacebookLogin_ClusCompCallBack()
    {
        // Does not clear the delegate, unlike the friends and share delegates.
        if(FacebookLogin_ClusComplcallBack!=null)
        {
            FacebookLogin_ClusComplcallBack();
        }
    }

    /// <summary>
    /// Facebook Login method
    /// </summary>
    public void Login()
    {
        // Initialises the SDK first if Awake's initialisation has not completed.
        if (!FB.IsInitialized)
        {
            InItFb();
        }
        AudioManager.instance.PauseMusic();
        // The dialog result is handled asynchronously by loginCallback.
        FB.LogInWithReadPermissions(permissions, this.loginCallback); //to get user information
        // These values are taken from saved data immediately, before the login result arrives; the
        // callbacks overwrite them later.
        isLoggedin =  Google.CloudSave.Instance.Data.isFacebookLoggedIn;
        profilename = Data.Instance.FacebookName;
    }
    public void InItFb() //init method for diff scenarios
    {
        // Init reports completion through SetInit and passes OnHideUnity to the SDK; an already
        // initialised SDK only reports app activation.
        if (!FB.IsInitialized)
        {
            FB.Init(SetInit, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
        }
    }

    public void SetInit()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
    }
    public void OnHideUnity(bool isGameShown)
    {
        // Freezes game time while the SDK hides the game, and restores normal speed when it is
        // shown again.
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    public bool gotCallback()
    {
        return isUserFBLogin;
    }

    public void GetProfile()
    {
        // Two independent Graph requests whose callbacks may complete in either order.
        FB.API("/me?fields=first_name", HttpMethod.GET, this.ProfilenameCallBack);
        FB.API("/me/picture?redirect=false&type=large", Facebook.Unity.HttpMethod.GET, this.ProfilePhotoCallback);
    }

    /// <summary>
    /// getting all the account associated name
    /// </summary>
    /// <param name="result"></param>
    public void ProfilenameCallBack(IGraphResult result)
    {
        if (result.Error == null)
        {
            // Stores the first name in memory, in Data and under the PlayerPrefs key "fbname".
            this.profilename = result.ResultDictionary["first_name"].ToString(); //dictionary key for fb name
            Data.Instance.FacebookName = profilename;
            PlayerPrefs.SetString("fbname", Data.Instance.FacebookName);
        }
        else
        {
            // On error, only the previously stored name is logged; no field changes.
            Debug.Log("FB NAME " + profilename);
        }
    }
    private void ProfilePhotoCallback(IGraphResult result)
    {
        // With redirect=false the picture endpoint returns JSON whose data.url holds the image
        // address, rather than the image itself.
        if (string.IsNullOrEmpty(result.Error) && !result.Cancelled) { 
                IDictionary data = result.ResultDictionary["data"] as IDictionary;
                this.photoURL = data["url"] as string;
        }
    }
    public void GetFriendsList()
    {
        // Asks for each friend's id, name, a 180x180 picture and score in one page of up to 1000.
        // Further pages are not followed.
        FB.API("/me/friends?fields=id,name,picture.width(180).height(180),score&limit=1000", HttpMethod.GET, this.FriendsCallBack);//me/friends
    }
    public void FriendsCallBack(IGraphResult res)
    {
        // Cleared before parsing, so a failed request leaves the list empty rather than stale.
        AppFriends.Clear();
        // MiniJSON turns objects into Dictionary<string, object> and arrays into List<object>,
        // which the casts below rely on.
        Dictionary<string, object> tempDict = Json.Deserialize(res.RawResult) as Dictionary<string, object>;
        if (tempDict != null && tempDict.ContainsKey("data"))
        {
            var arr = tempDict["data"] as List<object>;
            for (int i = 0; i < arr.Count; i++)
            {
                PWFriends friend = new PWFriends();
                Dictionary<string, object> data = arr[i] as Dictionary<string, object>;
                string fbid = data["id"] as string;
                string fbname = data["name"] as string;
                // Expects every entry to carry picture.data.url.
                Dictionary<string, object> profilePicture = data["picture"] as Dictionary<string, object>;
                Dictionary<string, object> picturedataprofile = profilePicture["data"] as Dictionary<string, object>;
                string profileurl = picturedataprofile["url"].ToString();
                // Level ID "1" is used for friends who have never posted a score.
                string friendPlayerLevel = "1"; //initial level
                 if (data.ContainsKey("score"))
                {
                    var score = data["score"] as Dictionary<string, object>;
                    var scoreResults = score["data"] as List<object>;
                    // Only the first score entry is read; it holds the level ID sent by PostScore.
                    var scoreData = scoreResults[0] as Dictionary<string, object>;

                    friendPlayerLevel = scoreData["score"].ToString();
                }

                friend.id = fbid;
                friend.name = fbname;
                friend.PlayerLevelID = friendPlayerLevel;
                // Derives cluster number, cluster name and level number from the level ID through
                // Data lookups, in that order, since the later lookups need the cluster number.
                friend.ClusterNumber = Data.Instance.GetClusterNumberWithLevelID(friendPlayerLevel);
                friend.ClusterName = Data.Instance.GetClusterNameWithClusterNumber(friend.ClusterNumber);
                friend.PlayerLevel = Data.Instance.GetLevelNumberWithLevelID(friend.ClusterNumber,friendPlayerLevel);
                friend.profilePictureURL = profileurl;
                AppFriends.Add(friend);
            }
            // New-friend rewards are checked only after a response with a data array.
            CheckAcceptFriendRequest();
        }

        if (callBack != null)    //callback..for map panel call for show friends when login
        {
            callBack();
            callBack = null;
        }
    }
    /// <summary>
    /// Check accept friend request
    /// </summary>
    private void CheckAcceptFriendRequest()
    {
        // Any exception is logged and swallowed, so FriendsCallBack still goes on to fire its
        // delegate.
        try
        {
            if (CloudSave.Instance == null || AppFriends == null)
            {
                return;
            }
            if (CloudSave.Instance.Data.fbFriendList == null)
            {
                CloudSave.Instance.Data.fbFriendList = new List<string>();
            }
            List<string> fbFriendsList = CloudSave.Instance.Data.fbFriendList;
            int tempCount = 0;
            // On the first sync, every current friend is recorded without any reward. Only friends
            // who appear after that first snapshot can earn the 250 reward.
            if (!CloudSave.Instance.Data.isFirstTimeLaunch)
            {
                CloudSave.Instance.Data.isFirstTimeLaunch = true;
                for (int i = 0; i < AppFriends.Count; i++)
                {
                    Debug.LogError("old friends///////" + AppFriends[i]);
                    CloudSave.Instance.Data.fbFriendList.Add(AppFriends[i].id);
                }
            }
            else
            {
                // A friend is new when their ID is missing from the saved list. Example: saved [A,
                // B], friends A, B, C gives a reward for C only.
                for (int i = 0; i < AppFriends.Count; i++)
                {
                    string fbFriendId = AppFriends[i].id;
                    string tempFbId = fbFriendsList.Find(obj => obj == fbFriendId); //predicate
                    if (tempFbId == null)
                    {
                        PWFriends pwFriends = AppFriends[i];
                        // Skipped when a reward popup named after this friend is already open. The
                        // ID is not recorded then, so the friend is checked again on the next
                        // sync.
                        if (GameManager.instance.RewardsPanel.transform.Find(pwFriends.name) != null) //already same FB name there for friends
                        {
                            continue;
                        }
                        // Recording the ID first makes the reward a one-time grant per friend.
                        CloudSave.Instance.Data.fbFriendList.Add(AppFriends[i].id);
                        GameObject rewardPopup = Instantiate(ResourceDatabase.Instance().GetPrefab("AdRewards"));
                        rewardPopup.transform.SetParent(GameManager.instance.RewardsPanel.transform, false);
                        rewardPopup.GetComponent<AddRewardClaim>().InIt("Here's your reward for being so awesome!", 250, pwFriends.name,true);
                        rewardPopup.GetComponent<Animator>().enabled = true;
                        rewardPopup.GetComponent<Animator>().Play("Rewards");
                        tempCount++;
                        // Each new friend in one pass stacks one sorting order higher: three new
                        // friends get 1, 2 and 3, with the last on top.
                        rewardPopup.GetComponent<Canvas>().sortingOrder = tempCount;
                        rewardPopup.name = pwFriends.name;
                        GameManager.instance.newFriendAdded = true;
                        //analytics for accepting the friend request

                        Dictionary<string, object> tempDict = new Dictionary<string, object>();
                        if (!string.IsNullOrEmpty(GameManager.instance.playingLevel))
                        {
                            tempDict.Add("levelNo", GameManager.instance.playingLevel);
                        }
                        else
                        {
                            tempDict.Add("levelNo", 1);
                        }
                        if (!string.IsNullOrEmpty(GameManager.instance.currentClusterDisplayName))
                        {
                            tempDict.Add("clusterName", GameManager.instance.currentClusterDisplayName);
                        }
                        else
                        {
                            tempDict.Add("clusterName", "SATIN");
                        }
                        // The score here comes from the saved chips, whereas the other events use
                        // Data.Instance.m_Chips.
                        tempDict.Add("score", CloudSave.Instance.Data.chips);
                        tempDict.Add("rewards", 250);
                        tempDict.Add("friend_name", rewardPopup.name);
                        tempDict.Add("entry_point", "MainBoard");
                        // Reported under INVITE_SENT with a fixed entry point of MainBoard.
                        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.INVITE_SENT, tempDict);
                    }

                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Exception in CheckAcceptFriendRequest:" + ex.Message + "\n" + ex.StackTrace);
        }
    }
    public void logout()
    {
        // The friends delegate and the button flag are cleared before the connectivity check, so
        // they are reset even when the logout is refused.
        callBack = null;
        Settings.isfbbtnpressed = false;
        if (!GameManager.instance.isinternetAvailable)
        {
            GameManager.instance.addPopUptextPanel("Please Check Your Internet Connection", "fb",false,false);
            return;
        }
        // Only with a connection does the session end and the in-memory and saved flags become
        // false.
        FB.LogOut();
        isLoggedin = false;
        GameManager.instance.onShareButtonClicked = false;
        Data.Instance.isFacebookLoggedin = isLoggedin;
        CloudSave.Instance.Data.isFacebookLoggedIn =Data.Instance.isFacebookLoggedin;
        //analytics
        Dictionary<string, object> tempDict = new Dictionary<string, object>();
        if (!string.IsNullOrEmpty(GameManager.instance.playingLevel))
        {
            tempDict.Add("levelNo", GameManager.instance.playingLevel);
        }
        else
        {
            tempDict.Add("levelNo", 1);
        }
        if (!string.IsNullOrEmpty(GameManager.instance.currentClusterDisplayName))
        {
            tempDict.Add("clusterName", GameManager.instance.currentClusterDisplayName);
        }
        else
        {
            tempDict.Add("clusterName", "SATIN");
        }
           tempDict.Add("score", Data.Instance.m_Chips);
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.FB_LOGOUT, tempDict);
    }
    public void InviteFriends()
    {
        string description = "Come play this great game!";
        // The app_non_users filter limits the request dialog to friends who do not yet use the
        // app. The callback only logs the result.
        var filter = new List<object>() { "app_non_users" };
        FB.AppRequest(
               message: description, filters: filter, data: null, title: null, callback: this.InviteFriendsCallBack);


    }
    void InviteFriendsCallBack(IAppRequestResult result)
    {
        if (result == null || result.Error != null) // User tried
        {
            if (result != null)
                Debug.Log("<Facebook> " + result.Error);
            else
                Debug.Log("<Facebook> result is null");
        }
        else
        {
            Debug.Log("<Facebook> result Invite success");
            Debug.Log("Invite Result : " + result.RawResult);
        }
    }

    /// <summary>
    /// The OnSharebuttonclick for the post the facebook image
    /// </summary>
    public void OnSharebuttonclick()
    {
        // Does nothing when no one is logged in.
        if (FB.IsLoggedIn)
        {
            Dictionary<string, object> tempDict = new Dictionary<string, object>();
            tempDict.Add("levelNo", GameManager.instance.playingLevel);
            tempDict.Add("clusterName", GameManager.instance.currentClusterDisplayName);
            tempDict.Add("score", Data.Instance.m_Chips);
            tempDict.Add("fbName", profilename);
            AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.TAP_FB_SHARE, tempDict);
            AudioManager.instance.PauseMusic();
            // int.Parse throws if the current level is not numeric. The text names the previous
            // level: a current level of "12" gives "Level 11".
            int level = int.Parse(Data.Instance.m_CurrentLevel);
            FB.FeedShare(callback: ShareCallBack, link: new System.Uri("https://game-page.example/"), linkName: "PatchWords",
                          mediaSource: string.Empty, toId: string.Empty, linkCaption: "via PatchWords", picture: new System.Uri("https://images.example/share.jpg"),
                          linkDescription: "Just completed Level " + (level - 1) + " in PatchWords. Join me in this fun, addictive game!"
                          );
        }
    }
    public void ShareClusterComplete(string name, WWWForm form)
    {
        // Music is paused on both paths; each path later resumes it.
        AudioManager.instance.PauseMusic();
        if (FB.IsLoggedIn)
        {
            int level = int.Parse(Data.Instance.m_CurrentLevel);
            FB.FeedShare(callback: ShareClusterCallBack, link: new System.Uri("https://game-page.example/"), linkName: "PatchWords",
                 mediaSource: string.Empty, toId: string.Empty, linkCaption: "via PatchWords", picture: new System.Uri("https://images.example/share.jpg"),
                 linkDescription: "Just completed Level " + (level - 1) + " in PatchWords. Join me in this fun, addictive game!"
                 );
        }
        else
        {
            // Without a session, the share is skipped: it is marked done, the share delegate fires
            // once, and music resumes at once.
            this.isImageShareDone = true;
            if(callBackShare!=null)
            {
                callBackShare();
                callBackShare = null;
            }
            AudioManager.instance.ResumeMusic();
        }

    }
    public void ShareClusterCallBack(IResult res)
    {
        // Marks the share done whatever the result; a cancel or an error also logs FBSHARE_CANCEL.
        this.isImageShareDone = true;
       
        if (res.Cancelled || res.Error != null) {
            this.isImageShareDone = true;
            //analytics 
            Dictionary<string, object> tempDict = new Dictionary<string, object>();
            tempDict.Add("levelNo", GameManager.instance.playingLevel);
            tempDict.Add("clusterName", GameManager.instance.currentClusterDisplayName);
            tempDict.Add("score",Data.Instance.m_Chips);
            AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.FBSHARE_CANCEL, tempDict);

        }
        if (res.Error == null) {
            Debug.Log("sucessfully shared the image");
        }
        // The cluster-complete flow continues through this one-shot delegate after the dialog
        // closes.
        if (callBackShare != null) //callback..after completion of sharing the image in cluster_complete
        {
            callBackShare();
            callBackShare = null;
        }
        isImageShareDone = true;
        AudioManager.instance.ResumeMusic();
    }
    private void ShareCallBack(IResult result)
    {
        isImageShareDone = true;

        AudioManager.instance.ResumeMusic();

        // Only a cancel is reported. This path fires no share delegate.
        if (result.Cancelled)
        {
            //analytics 
            Dictionary<string, object> tempDict = new Dictionary<string, object>();
            tempDict.Add("levelNo", GameManager.instance.playingLevel);
            tempDict.Add("clusterName", GameManager.instance.currentClusterDisplayName);
            tempDict.Add("score",Data.Instance.m_Chips);
            AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.FBSHARE_CANCEL, tempDict);
        }
    }
    public void GetClustCompleteShare(ClusCmptShareDelegate _callback)
    {
        // Replaces any share delegate that is still pending.
        callBackShare = null;
        callBackShare = _callback;
    }
    public void GetFriendsListForMap(FacebookFriendsDelegate _callBack)
    {
        // Any pending delegate is dropped before Login. The new one is assigned after Login
        // returns, which is enough because the login result and the friends response arrive later.
        callBack = null;
        Login();
        callBack = _callBack;

    }
    public void FbLoginInClusterComplete(FacebookLogin_ClusComplDelegate _callBack)
    {
        FacebookLogin_ClusComplcallBack = null;
        Login();
        // Assigned after Login, like GetFriendsListForMap; it fires on every later successful
        // login until replaced.
        FacebookLogin_ClusComplcallBack = _callBack;
    }

    public void PermissionForFriends(ILoginResult result) 
    {
            // Ignores the login result and requests the friends list directly.
            this.GetFriendsList();
    }
}
#region
public class FacebookUserInfo
{
    public string id;
    public string email;
    /// <summary>
    /// firstName defaults to "Unknown" until it is set.
    /// </summary>
    public string firstName = "Unknown";
}
/// <summary>
/// One friend as built by FriendsCallBack: PlayerLevelID is the raw score, while the cluster and
/// level fields are derived from it through Data.
/// </summary>
public class PWFriends
{
    public string name;
    public string id;
    public string profilePictureURL;
    public string PlayerLevelID;
    public string ClusterNumber;
    public string ClusterName;
    public string PlayerLevel;
}
#endregion
