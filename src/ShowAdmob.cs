/*
 * Shows AdMob banner and interstitial ads, with AppLovin mediation and Facebook SDK startup, from
 * one persistent object. Awake registers the singleton, starts the interstitial clock and either
 * initializes or activates Facebook. Start then initializes the ad SDKs and loads one interstitial
 * and one banner. ShowInterstitial enforces a cooldown of duration seconds, which ServiceControl
 * may overwrite, and requests a replacement ad after every call that gets past the cooldown.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using Facebook.Unity;
using GoogleMobileAds.Api.Mediation.AppLovin;

public class ShowAdmob : MonoBehaviour
{
    public static ShowAdmob Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<ShowAdmob>();
            }
            return mInstance;
        }
    }

    private static ShowAdmob mInstance = null;

    private string adUnitID = "ca-app-pub-0000000000000000/0000000000";

    private string interUnitID = "ca-app-pub-0000000000000000/1111111111";

    BannerView bannerView;

    InterstitialAd interstitial;

    /// <summary>
    /// The minimum number of seconds between interstitial attempts, measured from the last call
    /// that got past the cooldown.
    /// </summary>
    public float duration = 60f;


    float timecallshowinter;
    void Awake()
    {
        if (mInstance && mInstance != this)
        {
            Destroy(gameObject);
            return;
        }

        mInstance = this;
        // Starting the clock here means no interstitial can show until duration seconds after
        // Awake.
        timecallshowinter = Time.time;
        if (!FB.IsInitialized)
        {
            FB.Init(OnInitComplete, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
        }
        DontDestroyOnLoad(gameObject);
    }

    private void OnInitComplete()
    {
       
    }

    private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("OnHideUnity");
    }

    #region Admob
    public void SetAdmobGoogle()
    {
        AppLovin.Initialize();

        string appId = "ca-app-pub-0000000000000000~0000000000";
        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize(appId);
        RequestInterstitial();
        RequestBanner();
    }

    // Use this for initialization
    void Start()
    {
        SetAdmobGoogle();
    }

    void Update()
    {

    }

    void RequestBanner()
    {
        bannerView = new BannerView(adUnitID, AdSize.Banner, AdPosition.Bottom);
        bannerView.OnAdLoaded += HandleAdLoaded;
        // Banners start hidden: HandleAdLoaded hides each one as soon as it loads, so showBanner
        // must be called to display it.
        bannerView.LoadAd(createAdRequest());
    }

    public void RequestInterstitial()
    {
        // Each call replaces the previous interstitial reference with a new ad that has not loaded
        // yet.
        interstitial = new InterstitialAd(interUnitID);
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.LoadAd(createAdRequest());
    }

    private AdRequest createAdRequest()
    {
        return new AdRequest.Builder().Build();
    }

    public void hideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    public void showBanner()
    {
        if (bannerView != null)
        {
            bannerView.Show();
        }
    }

    public void ShowInterstitial()
    {
        if (timecallshowinter >= 0)
        {
            // With duration 60 and the last accepted call at 10s, a call at 50s returns here; a
            // call at 75s passes and resets the clock to 75.
            if (Time.time - timecallshowinter < duration)
            {
                return;
            }
        }
        // The clock resets even when no ad is loaded, so a failed attempt also starts a new
        // cooldown.
        timecallshowinter = Time.time;
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
            this.RequestInterstitial();
        }
        else
        {
            MonoBehaviour.print("Interstitial is not ready yet.");
            this.RequestInterstitial();
        }
    }

    #endregion

    public void HandleAdLoaded(object sender, EventArgs args)
    {
        hideBanner();
        MonoBehaviour.print("HandleAdLoaded event received.");
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLoaded event received.");
    }
}
