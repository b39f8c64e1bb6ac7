/*
 * Keeps one persistent object that loads sale settings from Firebase Remote Config at startup and
 * passes them to other classes. Start registers the singleton and calls FetchData, which sets
 * local defaults and starts an asynchronous fetch. FetchComplete runs as that task's continuation:
 * it checks the last fetch status and, on success, activates the fetched values and copies them
 * into PlayerData discounts and the ShowAdmob interstitial interval.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Firebase.RemoteConfig;
using System;
using System.Threading.Tasks;

public class ServiceControl : MonoBehaviour
{
    /// <summary>
    /// Finds the instance lazily by searching the loaded scene and keeps it; the result stays null
    /// if no ServiceControl exists.
    /// </summary>
    public static ServiceControl Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<ServiceControl>();
            }
            return mInstance;
        }
    }

    private static ServiceControl mInstance = null;
    void Start()
    {
        // A later copy destroys itself before fetching, so only the surviving instance starts a
        // fetch.
        if (mInstance && mInstance != this)
        {
            Destroy(gameObject);
            return;
        }

        mInstance = this;

        FetchData();

        DontDestroyOnLoad(gameObject);
    }

    void OnApplicationPause(bool isPaused)
    {
    }

    public void FetchData()
    {
        Dictionary<string, object> defaults = new Dictionary<string, object>();
        defaults.Add("sale_map", 0);
        defaults.Add("sale_character", 0);
        defaults.Add("sale_vehicle", 0);

        // These are the values that are used if we haven't fetched data from the
        // server
        // yet, or if we ask for values that the server doesn't have:
        FirebaseRemoteConfig.SetDefaults(defaults);

        Debug.Log("Fetching data...");
        // A zero cache expiration asks the service for fresh values on every call instead of
        // reusing cached ones.
        Task fetchTask = FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero);
        fetchTask.ContinueWith(FetchComplete);
    }
    private void FetchComplete(Task fetchTask)
    {
        if (fetchTask.IsCanceled)
        {
            Debug.Log("Fetch canceled.");
        }
        else if (fetchTask.IsFaulted)
        {
            Debug.Log("Fetch encountered an error.");
        }
        else if (fetchTask.IsCompleted)
        {
            Debug.Log("Fetch completed successfully!");
        }

        // The status comes from the shared Info object, not from the task, so the log messages
        // above report only the task's own outcome.
        var info = FirebaseRemoteConfig.Info;
        switch (info.LastFetchStatus)
        {
            case LastFetchStatus.Success:
                FirebaseRemoteConfig.ActivateFetched();
                // Keys missing from the fetched set stay at zero, which matches the defaults set
                // in FetchData.
                int sale_map = 0;
                int sale_character = 0;
                int sale_vehicle = 0;
                foreach (string key in FirebaseRemoteConfig.Keys)
                {
                    if (key.Equals("sale_map"))
                    {
                        // Int32.Parse throws if the configured string is not an integer, which
                        // ends the loop before PlayerData is updated.
                        sale_map = Int32.Parse(FirebaseRemoteConfig.GetValue(key).StringValue);
                    }
                    else if (key.Equals("sale_character"))
                    {
                        sale_character = Int32.Parse(FirebaseRemoteConfig.GetValue(key).StringValue);
                    }
                    else if (key.Equals("sale_vehicle"))
                    {
                        sale_vehicle = Int32.Parse(FirebaseRemoteConfig.GetValue(key).StringValue);
                    }
                    else if (key.Equals("adduration"))
                    {
                        // This needs a ShowAdmob in the scene; the parsed whole number becomes its
                        // float cooldown in seconds.
                        ShowAdmob.Instance.duration = long.Parse(FirebaseRemoteConfig.GetValue(key).StringValue);
                        NGUIDebug.Log("ShowAdmob.Instance.duration = " + ShowAdmob.Instance.duration);
                    }
                }
                // Each discount is stored as a string with a fixed -1 prefix; for example, a
                // sale_map of 20 becomes "-1:20".
                PlayerData.DiscountMap = "-1:" + sale_map;
                PlayerData.DiscountCharacter = "-1:" + sale_character;
                PlayerData.DiscountVehicle = "-1:" + sale_vehicle;
                break;
            case LastFetchStatus.Failure:
                switch (info.LastFetchFailureReason)
                {
                    case FetchFailureReason.Error:
                        Debug.Log("Fetch failed for unknown reason");
                        break;
                    case FetchFailureReason.Throttled:
                        Debug.Log("Fetch throttled until " + info.ThrottledEndTime);
                        break;
                }
                break;
            case LastFetchStatus.Pending:
                Debug.Log("Latest Fetch call still pending.");
                break;
            default:
                Debug.Log("default roi");
                break;
        }
    }
    void Update()
    {
   
    }
}
