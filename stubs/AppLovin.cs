// Stand-in for the legacy AppLovin plugin (global AppLovin class): ads load at once and their events
// reach the listener object by name through onAppLovinEventReceived, as the plugin's messages do.
// With UserClosesEarly (the host's --close-videos-early) the player closes each rewarded video
// before its reward.
using UnityEngine;

public static class AppLovin
{
    static string listener;
    static bool interstitial, rewarded;
    public static bool BannerShown { get; private set; }
    public static bool UserClosesEarly;

    static void Tell(string eventName)
    {
        var go = listener == null ? null : GameObject.Find(listener);
        if (go != null) go.SendMessage("onAppLovinEventReceived", eventName);
    }

    public static void SetSdkKey(string key) { }
    public static void InitializeSdk() { }
    public static void SetUnityAdListener(string gameObjectName) { listener = gameObjectName; }
    public static void ShowAd(float x, float y) { BannerShown = true; }
    public static void HideAd() { BannerShown = false; }
    public static void PreloadInterstitial() { interstitial = true; Tell("LOADEDINTER"); }
    public static bool HasPreloadedInterstitial() { return interstitial; }
    public static void ShowInterstitial()
    {
        if (!interstitial) return;
        interstitial = false;
        Tell("DISPLAYEDINTER"); Tell("HIDDENINTER"); Tell("CLOSEDFULLSCREEN");
    }
    public static void LoadRewardedInterstitial() { rewarded = true; Tell("LOADEDREWARDED"); }
    public static bool IsIncentInterstitialReady() { return rewarded; }
    public static void ShowRewardedInterstitial()
    {
        if (!rewarded) return;
        rewarded = false;
        Tell("DISPLAYEDREWARDED"); Tell("VIDEOBEGAN"); Tell(UserClosesEarly ? "USERCLOSEDEARLY" : "REWARDAPPROVED"); Tell("VIDEOSTOPPED"); Tell("HIDDENREWARDED");
    }
}
