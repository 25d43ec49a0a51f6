// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api, 5.x API): ads load at once; a
// rewarded video, when shown, raises its open, start, reward and close events in order; banners and
// interstitials record whether they are shown.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs { public string Message { get; set; } }
    public class Reward : EventArgs { public string Type { get; set; } public double Amount { get; set; } }
    public enum AdPosition { Top, Bottom, Center }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public readonly List<string> Keywords = new List<string>();
        public class Builder
        {
            readonly AdRequest request = new AdRequest();
            public Builder AddKeyword(string keyword) { request.Keywords.Add(keyword); return this; }
            public AdRequest Build() { return request; }
        }
    }

    public static class MobileAds
    {
        public static bool Initialized { get; private set; }
        public static void Initialize(string appId) { Initialized = true; }
    }

    public class BannerView
    {
        public bool Shown { get; private set; }
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }
        public void LoadAd(AdRequest request) { Shown = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); }
        public void Show() { Shown = true; }
        public void Hide() { Shown = false; }
        public void Destroy() { Shown = false; }
    }

    public class InterstitialAd
    {
        bool loaded;
        public bool Shown { get; private set; }
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public InterstitialAd(string adUnitId) { }
        /// <summary>
        /// Every load succeeds at once and raises OnAdLoaded before returning. OnAdFailedToLoad is
        /// never raised, unlike the plugin, which loads over the network.
        /// </summary>
        public void LoadAd(AdRequest request) { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); }
        public bool IsLoaded() { return loaded; }
        public void Show()
        {
            if (!loaded) return;
            loaded = false; Shown = true;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            Shown = false;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
        public void Destroy() { loaded = false; }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public void LoadAd(AdRequest request, string adUnitId) { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); }
        public bool IsLoaded() { return loaded; }
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            // The reward is fixed at 5 "coins" here; the plugin reports what the ad unit is set to
            // give.
            OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 5 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
