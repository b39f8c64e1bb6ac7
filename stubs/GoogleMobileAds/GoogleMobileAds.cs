// Stand-in for Google Mobile Ads with AppLovin mediation: ads load at once and showing one is logged.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { Debug.Log("Mobile Ads initialized: " + appId); }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;

        public BannerView(string adUnitId, AdSize size, AdPosition position) { }

        /// <summary>
        /// Loading always succeeds here, and OnAdLoaded fires before LoadAd returns; the real SDK
        /// loads asynchronously and can fail.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            Debug.Log("Banner loaded");
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show() { Debug.Log("Banner shown"); }
        public void Hide() { Debug.Log("Banner hidden"); }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        bool loaded;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Debug.Log("Interstitial loaded");
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            loaded = false;
            Debug.Log("Interstitial shown");
        }
    }
}

namespace GoogleMobileAds.Api.Mediation.AppLovin
{
    public static class AppLovin
    {
        public static void Initialize() { Debug.Log("AppLovin initialized"); }
    }
}
