using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using System;
using TMPro;
using UnityEngine.UI;

public class AdsManager : MonoBehaviour
{
    public enum ADNW
    {
        Admob,
        Applovin,
        AdColony
    };

    public string applovinKey;
    public string admob_IOS_AppId;
    public string admob_Android_AppId;
    public string admob_IOS_BannerID;
    public string admob_IOS_Interstetail;
    public string admob_IOS_RewardedVideo;
    public string admob_ANDROID_BannerID;
    public string admob_ANDROID_Interstetail;
    public string admob_ANDROID_RewardedVideo;
    public bool isVideoAdClaimScreenOn;

    AdSize admobAdSize;
    BannerView admobBannerView;
    InterstitialAd admobInterstitial;
    RewardBasedVideoAd admobRewardBasedVideo;
    private bool rewardBasedEventHandlersSet = false;

    private string admob_bannerunitid;
    private string admob_interstitialid;
    private string admob_rewardedVideoid;
    private string appid;
    private bool isInterstetialLoaded = false;

    private bool loadedApplovinAd = false;
    private int checkedVideoAvailabilty;
    private int checkInterstitialAvailabilty;
    public GameObject rewards;
    public static bool isRewardApproved;
    GameObject rewardsPanel;
    public bool isShowingVideoAd;
    private ADNW currentActiveAdsNw;
    private ADNW currentBannerAdsNw;
    private static AdsManager _instance;
    GameObject rewardPopup;

    public static AdsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AdsManager>();
            }
            return _instance;
        }
    }

    public void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }
    void Start()
    {
#if UNITY_IPHONE
            appid = admob_IOS_AppId;
        MobileAds.Initialize(appid);
        Initialize ();
#elif UNITY_ANDROID
        appid = admob_Android_AppId;
        MobileAds.Initialize(appid);
        Initialize();
#endif
    }

    public void Initialize()
    {
        currentActiveAdsNw = (ADNW)UnityEngine.Random.Range(0, 2);
        InititlaizeKeys();
        ADListeners();
        isVideoAdClaimScreenOn = false;
    }

    private void InititlaizeKeys()
    {
        AppLovin.SetSdkKey(applovinKey);
        AppLovin.InitializeSdk();
#if UNITY_IPHONE
       admob_bannerunitid =  admob_IOS_BannerID;
       admob_interstitialid = admob_IOS_Interstetail;
       admob_rewardedVideoid = admob_IOS_RewardedVideo;
       rewardBasedEventHandlersSet = false;
       admobRewardBasedVideo = RewardBasedVideoAd.Instance;
#elif UNITY_ANDROID
        admob_bannerunitid = admob_ANDROID_BannerID;
        admob_interstitialid = admob_ANDROID_Interstetail;
        admob_rewardedVideoid = admob_ANDROID_RewardedVideo;
        rewardBasedEventHandlersSet = false;
        admobRewardBasedVideo = RewardBasedVideoAd.Instance;
#endif
    }

    // Returns an ad request with custom ad targeting.
    AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
                .AddKeyword("game")
                .Build();
    }

    public void changeCurrentADNW(bool isVideo = false)
    {
        if (currentActiveAdsNw == ADNW.Applovin)
        {
            currentActiveAdsNw = ADNW.Admob;
        }
        else if (currentActiveAdsNw == ADNW.Admob)
        {
            currentActiveAdsNw = ADNW.Applovin;
        }
        else
            currentActiveAdsNw = ADNW.Admob;

        if (isVideo == true && checkedVideoAvailabilty < 1)
        {
            CacheVideoAD();
            checkedVideoAvailabilty++;
        }
        else if (isVideo)
        {
            GameManager.instance.addPopUptextPanel("Currently Ads are not available please try after sometime", "Ads", false, false);
            isShowingVideoAd = false;
            return;
        }

        if (checkInterstitialAvailabilty < 1)
        {
            CacheInterstetailAD();
            checkInterstitialAvailabilty = 1;
        }
    }

    /**********Banner Methods Start**********/

    void CacheBannerAD()
    {
        if (PlayerPrefs.GetString("noads") == "true")
            return;

        currentBannerAdsNw = (ADNW)UnityEngine.Random.Range(0, 2);
        switch (currentBannerAdsNw)
        {
            case ADNW.Admob:

                if (admobBannerView != null)
                    admobBannerView.Destroy();
                // Create a smart banner at the bottom of the screen.
                admobBannerView = new BannerView(admob_bannerunitid, AdSize.SmartBanner, AdPosition.Bottom);
                // Register for ad events.
                admobBannerView.OnAdLoaded += HandleOnAdLoaded;
                admobBannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
                admobBannerView.OnAdOpening += HandleAdOpened;
                // Load a banner ad.
                admobBannerView.LoadAd(CreateAdRequest());

                break;
            case ADNW.Applovin:
              
                break;
            case ADNW.AdColony:
                break;
        }
    }

    public void ShowBannerAD()
    {
        if (PlayerPrefs.GetString("noads") == "true")
            return;

        if (GameManager.instance.isinternetAvailable == false)
            return;

        CacheBannerAD();

        switch (currentBannerAdsNw)
        {
            case ADNW.Admob:
                admobBannerView.Show();
                break;
            case ADNW.Applovin:
                AppLovin.ShowAd(-10000f, -50000f);
                break;
            case ADNW.AdColony:
                break;
        }
    }

    public void HideBannerAD()
    {
        switch (currentBannerAdsNw)
        {
            case ADNW.Admob:
                if (admobBannerView != null)
                    admobBannerView.Hide();
                break;
            case ADNW.Applovin:
                AppLovin.HideAd();
                break;
            case ADNW.AdColony:
                break;
        }
    }

    /**********Banner Methods End**********/

    /**********Interstetail Methods Start**********/

    public void CacheInterstetailAD()
    {
        if (PlayerPrefs.GetString("noads") == "true")
            return;

        if (GameManager.instance.isinternetAvailable == false)
        {
            isInterstetialLoaded = false;
            return;
        }

        switch (currentActiveAdsNw)
        {
            case ADNW.Admob:

                if (admobInterstitial != null)
                    admobInterstitial.Destroy();

                admobInterstitial = new InterstitialAd(admob_interstitialid);
                // Called when an ad request has successfully loaded.
                admobInterstitial.OnAdLoaded += HandleInterstitialLoaded;
                // Called when an ad request failed to load.
                admobInterstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
                // Called when an ad is shown.
                admobInterstitial.OnAdOpening += HandleInterstitialOpened;
                // Called when the ad is closed.
                admobInterstitial.OnAdClosed += HandleInterstitialClosed;
                // Called when the ad click caused the user to leave the application.
                admobInterstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
                admobInterstitial.LoadAd(CreateAdRequest());

                break;

            case ADNW.Applovin:
                AppLovin.PreloadInterstitial();
                break;
            case ADNW.AdColony:
                break;


        }
    }

    public bool chekIsInterstetialReady()
    {
        isInterstetialLoaded = false;
        if (currentActiveAdsNw == ADNW.Applovin)
        {
            if (AppLovin.HasPreloadedInterstitial())
            {
                isInterstetialLoaded = true;
            }
            else
                isInterstetialLoaded = false;
        }
        else if (currentActiveAdsNw == ADNW.Admob)
        {
            if (admobInterstitial != null && admobInterstitial.IsLoaded())
                isInterstetialLoaded = true;
            else
                isInterstetialLoaded = false;
        }

        return isInterstetialLoaded;
    }

    public void ShowInterstetailAD()
    {
        if (PlayerPrefs.GetString("noads") == "true")
            return;

        if (GameManager.instance.isinternetAvailable == false)
        {
            return;
        }

        switch (currentActiveAdsNw)
        {
            case ADNW.Admob:
                if (admobInterstitial != null && admobInterstitial.IsLoaded())
                {
                    admobInterstitial.Show();
                }
                break;

            case ADNW.Applovin:
                if (AppLovin.HasPreloadedInterstitial())
                {
                    AppLovin.ShowInterstitial();
                }
                break;
            case ADNW.AdColony:
                break;
        }
    }

    /**********Interstetail Methods End**********/

    /**********Video Methods Start********/

    public void CacheVideoAD()
    {
        if (GameManager.instance.isinternetAvailable == false)
        {
            return;
        }
        if (!loadedApplovinAd)
        {
            AppLovin.LoadRewardedInterstitial();
        }

        if (admobRewardBasedVideo != null && !admobRewardBasedVideo.IsLoaded())
            admobRewardBasedVideo.LoadAd(CreateAdRequest(), admob_rewardedVideoid);
    }

    public void PausePW()
    {
        GameManager.instance.isPauseMenuActive = true;
        AudioManager.instance.PauseMusic();

        if (GameManager.instance.puzzleManager != null)
        {
            if (!string.IsNullOrEmpty(GameManager.instance.puzzleManager.GetComponent<GameControll>().timedWord))
            {
                if (AudioManager.instance.timedWordaudioSource != null)
                {
                    AudioManager.instance.timedWordaudioSource.Pause();
                }
            }
        }
    }

    public void ResumePW()
    {
        GameManager.instance.isPauseMenuActive = false;
        AudioManager.instance.ResumeMusic();

        if (GameManager.instance.puzzleManager != null)
        {
            GameControll game = GameManager.instance.puzzleManager.GetComponent<GameControll>();
            if (!string.IsNullOrEmpty(game.timedWord) && !game.collectedWords.Contains(game.timedWord))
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

    public void HIDEAD()
    {
        if (admobBannerView != null)
            admobBannerView.Hide();

        AppLovin.HideAd();
            
    }

    public void ShowVideoAD()
    {
        if (loadedApplovinAd)
        {
            isRewardApproved = false;
            if (AppLovin.IsIncentInterstitialReady())
            {
                PausePW();
                AppLovin.ShowRewardedInterstitial();
            }

            checkedVideoAvailabilty = 0;
        }


        else if (admobRewardBasedVideo.IsLoaded())
        {
            isRewardApproved = false;
            PausePW();
            admobRewardBasedVideo.Show();
            checkedVideoAvailabilty = 0;
        }
        else
        {
            GameManager.instance.addPopUptextPanel("Currently Ads are not available please try after sometime", string.Empty, false, false);
            Instance.isVideoAdClaimScreenOn = false;
            isShowingVideoAd = false;

            if (GameManager.instance.puzzleManager != null)
            {
                GameManager.instance.puzzleManager.GetComponent<GameControll>().touch.SetActive(false);
                GameManager.instance.puzzleManager.GetComponent<GameControll>().extraWordButton.interactable = true;
            }
        }

        if (GameManager.instance.puzzleManager != null)
        {
            GameControll game = GameManager.instance.puzzleManager.GetComponent<GameControll>();
            if (game != null)
            {
                game.extraWordButton.interactable = true;
                game.touch.SetActive(false);
            }
        }
    }

    public void DestroyInterstetial()
    {
        if (admobInterstitial != null)
            admobInterstitial.Destroy();
    }

    public void Destroy()
    {
        DestroyInterstetial();
        if (admobBannerView != null)
        {
            admobBannerView.Hide();
            admobBannerView.Destroy();
            admobBannerView = null;
        }
        AppLovin.HideAd();
    }

    public void ADRewards()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        isShowingVideoAd = false;

        rewardPopup = null;
  
        GameObject board = GameObject.Find("GameBoard(Clone)");

        if (board != null && isRewardApproved == true && !GameManager.instance.OnWatchButtonClicked)
        {
            GameManager.instance.PreviousActivescreen = GameManager.instance.CurrentActivescreen;

            GameManager.instance.currentVideoAdsWatched -= 1;
            GameControll game = GameManager.instance.puzzleManager.GetComponent<GameControll>();

            if (GameManager.instance.currentVideoAdsWatched == 0)
            {
                if (game != null)
                {
                    game.videoCountObj.transform.parent.gameObject.SetActive(false);
                }
                
                GameManager.instance.isVideoAdRewarded = true;
            }
            else
            {
                game.videoCountObj.GetComponent<TextMeshProUGUI>().text = GameManager.instance.currentVideoAdsWatched.ToString();
            }
                rewardPopup = board.GetComponent<PanelManager>().adRewards;

        }
        else if (GameManager.instance.OnWatchButtonClicked && isRewardApproved)
        {
            Debug.Log("Inside else part of Adrewards ============");
            if (board != null)
            {
                rewardPopup = board.GetComponent<PanelManager>().adRewards;
            }
            else
            {
                rewardPopup = Instantiate(ResourceDatabase.Instance().GetPrefab("AdRewards"));
                rewardPopup.transform.SetParent(GameManager.instance.MainPanel.transform, false);
            }

            GameManager.instance.PreviousActivescreen = GameManager.instance.CurrentActivescreen;
        }

        data.Clear();
        data.Add("levelNo", GameManager.instance.playingLevel);
        if (!string.IsNullOrEmpty(GameManager.instance.currentClusterDisplayName))
        {
            data.Add("clusterName", GameManager.instance.currentClusterDisplayName);
        }
        data.Add("score", Data.Instance.m_Chips);
        if (rewardPopup != null)
            data.Add("reward", rewardPopup.GetComponent<AddRewardClaim>().noofcoinstoreward);
        data.Add("entry_point", GameManager.instance.CurrentActivescreen);
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.VIDEOAD_WATCHED, data);
        SetAdrewards();
        GameManager.instance.OnWatchButtonClicked = false;
        CacheVideoAD();
        StartCoroutine("Unpause");
    }

    public void SetAdrewards()
    {

        isShowingVideoAd = false;
        Debug.Log("The reward popup in the Adrewards==========="+rewardPopup);
        if (rewardPopup != null)
        {
            isVideoAdClaimScreenOn = true;
            rewardPopup.SetActive(true);

            rewardPopup.GetComponent<AddRewardClaim>().InIt("Watch more videos to earn more Rewards", 5, string.Empty, false);
            rewardPopup.GetComponent<Animator>().enabled = true;
            rewardPopup.GetComponent<Animator>().Play("Rewards");
        }
    }

    IEnumerator Unpause()
    {
        yield return new WaitForSeconds(1);

        ResumePW();
    }

    /**********Video Methods End********/

    void ADListeners()
    {
        AppLovin.SetUnityAdListener(gameObject.name);
        if (!rewardBasedEventHandlersSet)
        {
            admobRewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
            admobRewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedFailedToLoad;
            admobRewardBasedVideo.OnAdOpening += HandleRewardBasedOnAdOpening;
            admobRewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
            admobRewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            admobRewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            admobRewardBasedVideo.OnAdLeavingApplication += HandleAdLeftApplication;

            rewardBasedEventHandlersSet = true;
        }
    }

    /***************ad Rewards methods start**************/

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        isRewardApproved = true;
    }

	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        isVideoAdClaimScreenOn = false;
        ADRewards();
        isShowingVideoAd = false;
    }

    

    public void HandleRewardBasedFailedToLoad(object sender, EventArgs args)
    {
    }
    public void HandleRewardBasedOnAdOpening(object sender, EventArgs args)
    {
        

    }
    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        isShowingVideoAd = true;


    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {

    }

    /***************ad Rewards methods End******************/

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        ResumePW();

        isShowingVideoAd = false;
        isVideoAdClaimScreenOn = false;
    }

    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {

    }

    public void HandleOnAdOpened(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
    }

    /************Interstetial Methods Start*******************/

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLoaded event received");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleInterstitialFailedToLoad event received with message: " + args.Message);

    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        PausePW();
        MonoBehaviour.print("HandleInterstitialOpened event received");

    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        isRewardApproved = false;
		isInterstetialLoaded = false;
        ResumePW();
        MonoBehaviour.print("HandleInterstitialClosed event received");

    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        ResumePW();
        MonoBehaviour.print("HandleInterstitialLeftApplication event received");


    }

    /************Interstetial Methods End*******************/

    public void onAppLovinEventReceived(string eventname)
    {
        switch (eventname)
        {

            case "LOADEDINTER":
                break;
            case "LOADEDREWARDED":
                loadedApplovinAd = true;
                break;
            case "LOADINTERFAILED":
                break;
            case "LOADREWARDEDFAILED":
                ResumePW();
                break;
            case "DISPLAYEDINTER":
                PausePW();
                break;
            case "CLOSEDFULLSCREEN":
                ResumePW();
                isInterstetialLoaded = false;
                break;
            case "DISPLAYEDREWARDED":
                isShowingVideoAd = true;
                break;
            case "CLICKED":
                break;
            case "HIDDENINTER":
                break;
            case "HIDDENREWARDED":
                ADRewards();
                break;
            case "VIDEOBEGAN":
                PausePW();
                isShowingVideoAd = true;
                break;
            case "VIDEOSTOPPED":
                loadedApplovinAd = false;
                isShowingVideoAd = false;
                isVideoAdClaimScreenOn = false;
                break;
            case "REWARDAPPROVED":
                isRewardApproved = true;
                loadedApplovinAd = false;
                break;
            case "REWARDREJECTED":
                loadedApplovinAd = false;
                break;
            case "REWARDTIMEOUT":
                break;
            case "USERCLOSEDEARLY":
                ResumePW();
                isVideoAdClaimScreenOn = false;
                isShowingVideoAd = false;
                break;
        }
    }
}
