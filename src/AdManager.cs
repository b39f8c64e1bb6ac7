/*
 * Keeps a single persistent ad component that starts Unity Ads once and shows an ad on request.
 * The first instance to wake takes the static slot and survives scene loads, and later copies
 * destroy themselves. ShowAd stores the caller's UnityEvent, and the result callback invokes it
 * only when the ad plays to the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;

public class AdManager : MonoBehaviour
{
    private static AdManager mInstance = null;
    public static AdManager Instance
    {
        get
        {
            // The lazy lookup covers access before Awake has run, and it returns null if no
            // AdManager exists in the scene.
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<AdManager>();
            }
            return mInstance;
        }
    }
    private void Awake()
    {
        // Destroys the whole duplicate object, so only the first instance initializes ads and
        // persists.
        if (mInstance && mInstance != this)
            Destroy(gameObject);
        else
        {
            mInstance = this;
            Advertisement.Initialize(gameID, false);
            DontDestroyOnLoad(gameObject);
        }
    }
      
    private float timecallshowinter;

    private UnityEvent onSuccessEvent;

    private string gameID = "YOUR_UNITY_ADS_GAME_ID";

    public void ShowAd(UnityEvent onSuccessEvent, string zone = "")
    {
        this.onSuccessEvent = onSuccessEvent;

        // An empty zone becomes null, so IsReady and Show use the default placement.
        if (string.Equals(zone, string.Empty))
        {
            zone = null;
        }

        ShowOptions options = new ShowOptions { resultCallback = AdCallbackhandler };
        // When no ad is ready, nothing is shown and the stored event never fires.
        if (Advertisement.IsReady(zone))
        {
            Advertisement.Show(zone, options);
        }
    }

    private void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Unity Ads Finished");
                onSuccessEvent.Invoke();
                break;
            case ShowResult.Skipped:
                
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                break;
        }
    }

    IEnumerator WaitForAd()
    {
        float currentTimeScale = Time.timeScale;
        Time.timeScale = 0f;
        yield return null;
        while (Advertisement.isShowing)
            yield return null;
        Time.timeScale = currentTimeScale;
    }
}
